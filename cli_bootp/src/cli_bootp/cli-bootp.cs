using System;
using System.Linq;
using DeviceManagement;
using System.Runtime.ConstrainedExecution;
using System.Threading;

namespace cli_bootp
{
    // define a simple data structure to exchange device data with user interface
    public class deviceData
    {
        public deviceData(string _scHostName, string _scEthAdr, string _scIpAdr, string _scNetMask, string _scDomainName,
           string _scDns1, string _scDns2, string _scTimeServer, string _scSysLogHost, string _scBootFile, bool _bIgnored, int _lTimeOffset)
        {
            scHostName = _scHostName;
            scEthAdr = _scEthAdr;
            scIpAdr = _scIpAdr;
            scNetMask = _scNetMask;
            scDomainName = _scDomainName;
            scDns1 = _scDns1;
            scDns2 = _scDns2;
            scTimeServer = _scTimeServer;
            scSysLogHost = _scSysLogHost;
            scBootFile = _scBootFile;
            bIgnored = _bIgnored;
            lTimeOffset = _lTimeOffset;
            // Building a record from full settings marks it as a new device; the parameterless
            // constructor marks it unchanged instead.
            type = bootpDeviceType.DeviceAdd;
        }

        public deviceData()
        {
            type = bootpDeviceType.DeviceUnchanged;
        }

        // some simple properties, not further explained
        public string scHostName { get; set; }
        public string scEthAdr { get; set; }
        public string scIpAdr { get; set; }
        public string scNetMask { get; set; }
        public string scDomainName { get; set; }
        public string scDns1 { get; set; }
        public string scDns2 { get; set; }
        public string scTimeServer { get; set; }
        public string scSysLogHost { get; set; }
        public string scBootFile { get; set; }
        public bool bIgnored;
        public int lTimeOffset;
        public bootpDeviceType type { get; set; }
    }

    public enum bootpDeviceType
    {
        /// <summary>
        /// These values are explicit, so code exchanging them as integers depends on the numbers
        /// staying put.
        /// </summary>
        DeviceUnchanged = 0,
        DeviceEdit = 1,
        DeviceDelete = 2,
        DeviceAdd = 3,
    }


    // type of a boot-p event
    public enum bootpMsgType
    {
        EthAddr,               // device ethernet address found event
        UniModeNicDisabled,    // uni mode boot-p events
        UniModeBootpIsGeneratedFrom, // uni mode boot-p events
        UniModeIgnoreDevice,   // uni mode boot-p events
        UniModeDisabled,       // uni mode boot-p events
        UniModeNotConfigured,  // uni mode boot-p events
        ResponseError,         // subsequent events return response & error msgs
        ResponseData,          // subsequent events return response & error msgs
        LaunchTftp,            // launch flash tool
        DeviceType,            // reurn device type
        DevIgnored_StatementInAdmTbl, // confirms to the client that device statement has been processed.
        DevIgnored_DeviceNotFoundInAdmTbl,  // easier to use separate message from the other one and change behaviour in the calling function as required
        /// <summary>
        /// From here on the values are fixed numbers, which match the implicit count of the entries
        /// above (EthAddr is 0).
        /// </summary>
        ConfigDlgOpen = 12,
        DeviceEdit = 13,
        DeviceDelet = 14,
    }


    // data structure to exchange boot-p events with user interface
    public class bootpEventArgs : EventArgs
    {
        public bootpEventArgs(bootpMsgType _type, string _scHostName, string _scIpAdr, string _scNetMask, string _scDomainName,
           string _scDns1, string _scDns2, string _scTimeServer, int _lTimeOffset, string _scSysLogHost)
        {

            // The parameterless deviceData starts as DeviceUnchanged, so these events never carry
            // DeviceAdd.
            devData = new deviceData();
            bootpType = _type;
            devData.scHostName = _scHostName;
            devData.scIpAdr = _scIpAdr;
            devData.scNetMask = _scNetMask;
            devData.scDomainName = _scDomainName;
            devData.scDns1 = _scDns1;
            devData.scDns2 = _scDns2;
            devData.scTimeServer = _scTimeServer;
            devData.lTimeOffset = _lTimeOffset;
            devData.scSysLogHost = _scSysLogHost;
        }

        public bootpEventArgs(bootpMsgType _type, string _param1, string _param2)
        {
            devData = new deviceData();

            // Only EthAddr fills time and only ResponseError fills error; for every other type the
            // second parameter is dropped.
            switch (_type)
            {
                case bootpMsgType.EthAddr:
                    time = _param2;
                    devData.scEthAdr = _param1;
                    break;
                case bootpMsgType.ResponseError:
                    error = _param2;
                    devData.scEthAdr = _param1;
                    break;
                default:
                    devData.scEthAdr = _param1;
                    break;
            }
            bootpType = _type;
        }
        public deviceData devData;
        public string time;
        public string error;
        public bootpMsgType bootpType;
    }

    // definition of the boot-p event call-back function
    public delegate void bootpEventHandler(object sender, bootpEventArgs bootpEvents);

    public partial class bootp : IDisposable
    {
	    unsafe BootpData* m_BootpData;
        unsafe CBootPSocket* m_pSocket;

        public event bootpEventHandler bootpEvent;

        System.Threading.Timer stateTimer;



        /* retrieve the pointer to the boot-p socket class */
        public unsafe CBootPSocket* GetSocket()
        {
            // Callers get an exception rather than a null pointer when no socket is held.
            if (m_pSocket == null)
                throw new InvalidOperationException("SocketPtr not set");

            return m_pSocket;
        }

        /* convert an IP address string to uint in host order format */
        public uint ipAddressToULong(string ip) {
			
			uint result;
			uint cp = 0;

            // Null or empty input yields 0 without logging.
            if ((null == ip) || ip == "") {
				result = 0;
			} else {

				if((ip.Contains("(")) && (ip.EndsWith(")")))
                {
                    ip = ip.Substring(ip.IndexOf('(') + 1);
                    ip = ip.Substring(0, ip.Length - 1);
                }

				char[] delimiterChars = { '.' };
				string[] ar = ip.Split(delimiterChars);
				result = 0;
				for (int i = ar.Length-1; i >= 0; i--) {
					string remainingPart = ar[i].Trim();
					// An empty part, as in "10..1", counts as a zero byte; the value is still
					// shifted so later parts keep their place.
					if (remainingPart.Length > 0) {
						bool bSucc = UInt32.TryParse(ar[i].Trim(), out cp);

						// Any part that is not a plain unsigned number makes the whole result 0
						// and is logged with the full text.
						if (!bSucc) {
							DeviceManagement.TalnoRex.Log.DoLog(LogSource.UtilBootp, LogType.Error, "ip address not valid: " + ip);
							result = 0;
							break;
						}
						// A part above 255 is not rejected; it spills into the neighbouring byte,
						// and more than four parts push the first ones out past 32 bits.
						result = (result << 8) + cp;
					} else {
						result = result << 8;
					}
				}
			}
			return result;
		}

        #region IDisposable Members

        private void DisposeUnmanagedResources()
        {
            ClosebootpRequest();
        }

        /// <summary>
        /// Both branches close the boot-p request, so the request is closed whether called from
        /// Dispose or otherwise.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Dispose of managed resources here.
                // This includes:
                //  - Disposing of managed objects that implement IDisposable.
                //  - Setting references to managed objects to null.

                DisposeUnmanagedResources();
            }
            else
            {
                DisposeUnmanagedResources();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // The request is already closed here, so finalization is not needed again.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
