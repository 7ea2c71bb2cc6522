/*
 * Runs a worker thread that repeatedly pulls a JobRequest from a supplied dequeue delegate and
 * executes it. The thread starts at BelowNormal priority inside the constructor, so constructing
 * the object starts the work at once. StopThread clears a flag that the loop checks only between
 * jobs, so the running job and the next dequeue call finish first.
 */
using System;
using System.Threading;
using System.Diagnostics;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace EaspControl
{
    internal class EaspThread
    {
        private Thread thread = null;
        private bool applicationIsRunning = true;
        public delegate JobRequest DequeueRequestDelegate();
        private string id;
        private DequeueRequestDelegate nextRequest = null;

        void Trace(string msg)
        {
            DeviceManagement.TalnoRex.Log.Trace(DeviceManagement.LogSource.EaspCtrl, DeviceManagement.LogLevel.TraceDetails, 
                            "EaspThread: " + id + " " + msg);
        }


        public EaspThread(string _id, DequeueRequestDelegate _nextReq)
        {
            nextRequest = _nextReq;
            id = _id;
            thread = new Thread(new ThreadStart(executeRequests));
            thread.Priority = ThreadPriority.BelowNormal;
            thread.Start();
        }

        public bool ApplicationIsRunning
        {
            get
            {
                return applicationIsRunning;
            }
        }

        public void StopThread()
        {
            applicationIsRunning = false;
        }

        private void executeRequests()
        {
            // Without a delegate the thread ends at once and never runs a job.
            if (nextRequest == null)
            {
                Trace("invalid delegate nextRequest");
                return;
            }

            while (ApplicationIsRunning)
            {
                JobRequest current = nextRequest();
                // A null result just ends this pass, and the loop asks the delegate again.
                if (current != null)
                {
                    Trace("execute request " + current);
                    current.job();
                    Trace("job end");
                }
                else
                {
                    Trace("empty request");
                }
                Trace("End");
            }
        }

    }


}
