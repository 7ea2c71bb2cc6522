/*
 * Defines the kinds of TFTP events and the argument object a TftpEventHandler receives, which
 * carries either an error message or transfer details together with the event kind and time.
 */
using System;


namespace cli_tftp
{
    public enum TftpMsgType
    {
        Read,
        Write,
        SendSuccess,
        ReceiveSuccess,
        InvailidSocked,
        FileOpenError,
        NotSupportedMode,
        ReceiveError,
        SendError,
        TimeoutError,
    }
    #region Delegate and EventArgs
    public delegate void TftpEventHandler(object sender, TFTPEventArgs tftpEvents);
    public class TFTPEventArgs : EventArgs
    {
        /// <summary>
        /// Error form: only time, errorMsg and tftpType are set, so file, ip and mode stay null.
        /// </summary>
        public TFTPEventArgs(TftpMsgType _type, string _errorMsg, string _time)
        {
            this.time = _time;
            this.errorMsg = _errorMsg;
            this.tftpType = _type;
        }
        /// <summary>
        /// Transfer form: errorMsg stays null, and mode comes before time in the parameter order.
        /// </summary>
        public TFTPEventArgs(TftpMsgType _type, string _mode, string _time, string _file, string _ip)
        {
            this.time = _time;
            this.file = _file;
            this.ip = _ip;
            this.mode = _mode;
            this.tftpType = _type;
        }

        public string time;
        public string file;
        public string ip;
        public string errorMsg;
        public string mode;
        public TftpMsgType tftpType;
    }

    #endregion

}
