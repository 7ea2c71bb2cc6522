namespace DeviceManagement
{
    /// <summary>
    /// Provides the single logger instance.
    /// </summary>
    public class TalnoRex
    {
        public TalnoRex()
        {
        }

        /// <summary>
        /// using Property because it's a singleton
        /// </summary>
        public static ILog Log
        {
            get { return logger; }
        }

        //ds using interface to NLOG files
        private static ILog logger = new NLogLogger();
    }
}
