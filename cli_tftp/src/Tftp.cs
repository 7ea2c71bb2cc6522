/*
 * Wraps native TFTP request state for managed callers. It lets subscribers receive TFTP events,
 * resends overdue blocks through TftpEngine when OnTimer runs and native data is present, and
 * closes the request when disposed.
 */
namespace cli_tftp
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading;

    public partial class Tftp : IDisposable
    {
        private unsafe TftpData* m_tftpData;
        private unsafe CTftpRequestSocket* m_pRequestSocket;
        private Timer stateTimer;
        private TftpEventHandler tftpEventHandler;

        public event TftpEventHandler TftpEvent
        {
            // Synchronized locks the instance, so concurrent subscribes cannot overwrite each
            // other's combined delegate.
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

        protected void RaiseTftpEvent(object sender, TFTPEventArgs e)
        {
            // Copying to a local keeps a concurrent unsubscribe from nulling the field between the
            // check and the call.
            TftpEventHandler handler = this.tftpEventHandler;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        public unsafe void OnTimer(object stateInfo)
        {
            // Skips the resend while no native TFTP data is attached.
            if (this.m_tftpData != null)
            {
                TftpEngine.ResendOverdueBlocks(this.m_tftpData);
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
        /// Both branches end in CloseTftpRequest.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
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
            // Cleanup already ran, so any finalizer is skipped.
            GC.SuppressFinalize(this);
        }
    }
}
