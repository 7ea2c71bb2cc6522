using System.Collections.Specialized;
using System.Net;
using DeviceManagement;
using System.Collections.Generic;
using System.Threading;
using System;
using System.Net.NetworkInformation;

namespace EaspControl
{
	public static class EaspCtrl
	{

		private const int MaxThreads = 10;     // maximum number of threads    

		private static Dictionary<string, EaspThread> threadList = new Dictionary<string, EaspThread>();
		private static Dictionary<string, HttpsDevice> httpsDeviceList = new Dictionary<string, HttpsDevice>();
		private static Queue<DeviceRequest> requests = new Queue<DeviceRequest>();
		/// <summary>
		/// Workers wait on this event instead of polling the queue.
		/// </summary>
		private static AutoResetEvent autoEvent = new AutoResetEvent(false); //because more efficient than Thread.sleep(1);

		private static bool applicationIsRunning = true;

		public static int GetRequestCnt()
		{
			return requests.Count;
		}

		public static bool ApplicationIsRunning
		{
			get
			{
				return applicationIsRunning;
			}
		}

		#region Synchroner Aufruf
		/// <summary>
		/// EaspRequest as thread.
		/// </summary>
		/// <param name="id">id as string to get the network data</param>
		/// <param name="request">The current request.</param>
		/// <param name="response">The response of the request</param>
		/// <param name="error">The error.</param>
		/// <param name="device">The device data.</param>
		public static void EaspRequest(string id, string request, out string response, out EaspErrors error, EaspNetworkDeviceData device)
		{
			TalnoRex.Log.DoLog(LogSource.APP, LogType.Debug_2, "EaspReq", LogKey.KeyIpSerial(device.IPAddress, device.SerialNumber));

			EaspCallBackObjectBlocking callBack = new EaspCallBackObjectBlocking(1);
			EnqueRequest(id, callBack, request, device);
			// Blocks the caller until a worker has answered this single request; there is no
			// timeout.
			callBack.AutoReset.WaitOne();
			EaspResponseData responseDataObj = callBack.GetSingleResponse();
			response = responseDataObj.Response;
			error = responseDataObj.Error;

			TalnoRex.Log.DoLog(LogSource.APP, LogType.Debug_2, "EaspResp", string.Format("Result: {0}", error.ToString("G")), LogKey.KeyIpSerial(device.IPAddress, device.SerialNumber));
		}


		/// <summary>
		/// Synchronous execution of one maintenance request
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="requestParameter">The request parameter.</param>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="response">The response.</param>
		/// <param name="error">The error.</param>
		/// <param name="device">The device.</param>
		public static void MaintRequest(string id, NameValueCollection requestParameter, string fileName, out EaspResponseData response, out EaspErrors error, EaspNetworkDeviceData device)
		{
			EaspCallBackObjectBlocking callBack = new EaspCallBackObjectBlocking(1);
			EnqueMaintRequest(id, callBack, requestParameter, fileName, device);
			callBack.AutoReset.WaitOne();
			response = callBack.GetSingleResponse();
			error = response.Error;
		}


		#endregion



		#region asynchroner Aufruf

		/// <summary>
		/// strateg EaspRequest as thread.
		/// </summary>
		/// <param name="id">id as string to get the network data</param>
		/// <param name="callBack">The call back.</param>
		/// <param name="_request">The current delete request.</param>
		/// <param name="device">The Eject device</param>
		private static void EnqueRequest(string id, EaspCallBackObject callBack, string _request, EaspNetworkDeviceData device)
		{
			TalnoRex.Log.DoLog(LogSource.APP, LogType.Debug_2, "EaspReq", LogKey.KeyIpSerial(device.IPAddress, device.SerialNumber));
			EaspRequest request = new EaspRequest(id, _request, device, callBack);
			EnqueueRequest(request);
		}

		/// <summary>
		///  start single maintenance request 
		/// </summary>
		/// <param name="id"></param>
		/// <param name="callBack"></param>
		/// <param name="requestParameter"></param>
		/// <param name="fileName"></param>
		/// <param name="device"></param>
		private static void EnqueMaintRequest(string id, EaspCallBackObject callBack, NameValueCollection requestParameter, string fileName, EaspNetworkDeviceData device)
		{
			MaintRequest request = new MaintRequest(id, device, callBack, requestParameter, fileName);
			EnqueueRequest(request);
		}


		/// <summary>
		/// runs a multiple EaspRequest asynchron
		/// </summary>
		/// <param name="list">The list of requests</param>
		/// <param name="callBack">The call back function</param>
		public static void EaspRequest(List<EaspRequest> list, EaspCallBackObjectEvent callBack)
		{
			foreach (EaspRequest req in list)
			{
				EnqueRequest(req.Id, callBack, req.Request, req.dataModel);
			}
		}

		/// <summary>
		/// run multiple maintenance requests
		/// </summary>
		/// <param name="list"></param>
		/// <param name="callBack"></param>
		public static void EaspMaintRequest(List<MaintRequest> list, EaspCallBackObjectEvent callBack)
		{
			foreach (MaintRequest req in list)
			{
				EnqueMaintRequest(req.Id, callBack, req.deviceCmd, req.fileName, req.dataModel);
			}
		}

		public static void MaintRequest(List<DeviceRequest> list, EaspCallBackObjectEvent callBack)
		{
			MaintRequest request;
			foreach (DeviceRequest req in list)
			{
				// Every element must be a MaintRequest; any other DeviceRequest gives null here
				// and the next line throws.
				request = req as MaintRequest;
				EnqueMaintRequest(request.Id, callBack, request.deviceCmd, request.fileName, req.dataModel);
			}

		}
		#endregion


		/// <summary>
		/// Stops the threads.
		/// </summary>
		public static void StopThreads()
		{
			applicationIsRunning = false;
			foreach (KeyValuePair<string, EaspThread> pair in threadList)
			{
				pair.Value.StopThread();
			}

			// One Set per worker, each followed by a short sleep so a released thread can take the
			// signal before the next Set, lets every sleeping worker see applicationIsRunning as
			// false and leave DequeueRequest with null.
			for (int i = 0; i < threadList.Count; i++)
			{
				autoEvent.Set();
				Thread.Sleep(1);
			}
		}

		/// <summary>
		/// Only the device entry is removed, not a worker thread; requests still queued for this id
		/// are then answered with EaspErrorDeviceInfoForIdNotFound by DequeueRequest.
		/// </summary>
		public static bool DeleteFromThreadList(string id)
		{
			lock (requests)
			{
				if (!httpsDeviceList.ContainsKey(id))
				{
					return false;
				}
				httpsDeviceList.Remove(id);
				return true;
			}
		}


		#region privat

		/// <summary>
		/// Starts the threads.
		/// </summary>
		private static void StartThreads()
		{

			// Keys run "1" to MaxThreads; the pool only grows, so after the first request every
			// further call only signals the event. Callers on several threads fill it one at a time.
			lock (threadList)
			{
				while (threadList.Count < MaxThreads)
				{

					int key = threadList.Count + 1;
					EaspThread thread = new EaspThread(key.ToString(), new EaspThread.DequeueRequestDelegate(DequeueRequest));
					threadList.Add(key.ToString(), thread);
				}
			}
			// AutoResetEvent releases one waiting worker per Set, so each enqueue wakes at most
			// one thread.
			autoEvent.Set();
		}

		private static JobRequest DequeueRequest()
		{
			while (applicationIsRunning)
			{
				// Every access to the shared queue is bracketed by Monitor.Enter and Monitor.Exit
				// on the queue object itself; the swallowed exception keeps Exit from being
				// skipped.
				Monitor.Enter(requests);

				DeviceRequest request = null;
				HttpsDevice httpsDev = null;
				List<DeviceRequest> dropped = new List<DeviceRequest>();
				try
				{
					// Requests whose id has been removed from httpsDeviceList are dropped here and
					// answered below, outside the lock, so a blocking caller is released.
					while (request == null && requests.Count > 0)
					{
						request = requests.Dequeue();
						if (!httpsDeviceList.ContainsKey(request.Id))
						{
							dropped.Add(request);
							request = null;
							continue;
						}
						httpsDev = httpsDeviceList[request.Id];

						// A true result clears httpsDev, so the loop keeps dequeuing and the
						// worker is not handed that device; a false result ends the loop and the
						// device is returned to the calling worker.
						if (httpsDev.EnqueueRequest(request))
						{
							httpsDev = null;
						}
					}
				}
				catch (Exception)
				{
				}
				Monitor.Exit(requests);
				foreach (DeviceRequest gone in dropped)
				{
					gone.AddResponseData("", EaspErrors.EaspErrorDeviceInfoForIdNotFound);
				}

				// With nothing to hand out, the worker sleeps until some later enqueue or
				// StopThreads signals the event.
				if (httpsDev == null)
				{
					autoEvent.WaitOne();
				}
				else
				{
					return httpsDev;
				}
			}

			// A wake-up that StopThreads lost while a worker was busy: each leaving worker wakes
			// the next.
			autoEvent.Set();
			return null;
		}

		private static bool EnqueueRequest(DeviceRequest request)
		{
			// The device entry is created on first use and shared by all later requests with the
			// same id; this check runs inside the queue lock, as the workers read the entries.
			Monitor.Enter(requests);
			if (!httpsDeviceList.ContainsKey(request.Id))
			{
				httpsDeviceList.Add(request.Id, new HttpsDevice());
			}
			request.SetHttpsDevice(httpsDeviceList[request.Id]);

			try
			{
				requests.Enqueue(request);
			}
			catch (Exception)
			{
			}
			Monitor.Exit(requests);

			StartThreads();

			return true;
		}

		#endregion


	}

	public enum EaspErrors
	{
		EaspErrorNo = 0x00,
		EaspErrorPing,
		EaspErrorDeviceInfoForIdNotFound,
		EaspErrorLoginFailed,
		EaspErrorDeviceNotResponding,
		EaspErrorWriteHttpRequestFailed,
		EaspErrorWriteHttpResponseFailed,
		EaspErrorWriteHttpResponseFailedForbidden,
		EaspErrorFileFormat,
		EaspErrorFailed,
		EaspErrorUnknown,
		EaspErrorWrongSerialNr,
		EaspPingOff,
		// the names the other parts use for these errors
		OK = EaspErrorNo,
		NoEaspError = EaspErrorNo,
		AUTH_FAILED = EaspErrorLoginFailed,
		BadData = EaspErrorFileFormat
	}

	public delegate void eventEaspRequestComplete(object sender, EaspRequestEventArgs _event);
}
