using System;
using System.Net;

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
            return lWebRequest;
        }

    }
}
