using System;

namespace BelvaFen
{
    public unsafe partial class Managed_AmAdmin
    {
        /// <summary>
        /// Sends the device's new address, mask and gateway to it; returns the device's error code,
        /// 0 on success.
        /// </summary>
        public Int32 SetIp(Managed_AmDevice device)
        {
            return AmAdmin.SetIp(pInner, Managed_AmDevice.pInner);
        }

        private void DisposeNative()
        {
            if (this.pInner != null)
                Amarrs.Mem.Free(this.pInner);
            this.pInner = null;
        }
    }
}
