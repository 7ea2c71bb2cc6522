using System;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace EaspControl
{
    public class TimeoutWebClient : WebClient
    {
        private int _timeOut = 2000;
        public int TimeOut
        {
            get
            {
                return _timeOut;
            }
            set
            {
                _timeOut = value;
            }
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest lWebRequest = base.GetWebRequest(address);
            lWebRequest.Timeout = _timeOut;
            HttpWebRequest httpsRequest = lWebRequest as HttpWebRequest;
            if (httpsRequest != null)
            {
                httpsRequest.ServerCertificateValidationCallback = AcceptDeviceCertificate;
            }
            return lWebRequest;
        }

        /// <summary>
        /// The devices serve certificates of their own, which are accepted on the requests to the
        /// devices only, not for every connection of the process.
        /// </summary>
        public static bool AcceptDeviceCertificate(Object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            return true;
        }

    }
}
