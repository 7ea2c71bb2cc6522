namespace cli_tftp
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Threading;

    public partial class Tftp : IDisposable
    {
        private unsafe TftpData* m_tftpData;
        private unsafe CTftpRequestSocket* m_pRequestSocket;
        private Timer stateTimer;
        private TftpEventHandler tftpEventHandler;

        public event TftpEventHandler TftpEvent
        {
            // Synchronized locks on this instance, so concurrent add and remove calls cannot lose
            // a subscriber.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.tftpEventHandler = (TftpEventHandler) Delegate.Combine(this.tftpEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.tftpEventHandler = (TftpEventHandler) Delegate.Remove(this.tftpEventHandler, value);
            }
        }

        [SpecialName]
        protected void raise_TftpEvent(object value0, TFTPEventArgs value1)
        {
            TftpEventHandler handler = null;
            // Copy the delegate to a local so that an unsubscribe on another thread between the
            // null check and the call cannot leave a null to invoke.
            handler = this.tftpEventHandler;
            if (handler != null)
            {
                handler(value0, value1);
            }
        }

        public unsafe void OnTimer(object stateInfo)
        {
            // While the native data pointer is null, a timer tick does nothing.
            if (this.m_tftpData != null)
            {
                Module1.aef(this.m_tftpData);
            }
        }

        private void ReleaseManaged()
        {
            this.CloseTftpRequest();
        }

        private void ReleaseUnmanaged()
        {
            this.CloseTftpRequest();
        }

        /// <summary>
        /// Either path closes the open transfer request.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool p)
        {
            if (p)
            {
                this.ReleaseManaged();
            }
            else
            {
                this.ReleaseUnmanaged();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
