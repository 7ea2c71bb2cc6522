/*
 * Wraps one native AmAdmin object: the constructor allocates 4 bytes of native memory and builds
 * the object in it. Dispose(bool) reaches DisposeNative whether or not it is disposing.
 */
using System;

namespace BelvaFen
{
    public unsafe partial class Managed_AmAdmin : IDisposable
    {
        public AmAdmin* pInner;

        unsafe public Managed_AmAdmin()
        {
            // If Alloc returns null, pInner is left null rather than pointing at a half-built
            // object.
            AmAdmin* p = (AmAdmin*)Amarrs.Mem.Alloc(4U);
            if (p != null)
            {
                this.pInner = AmAdmin.Create(p);
            }
            else
            {
                this.pInner = null;
            }
        }

        private void DisposeManaged()
        {
            this.DisposeNative();
        }

        protected virtual void Dispose(bool disposing) {
            if (disposing)
            {
                this.DisposeManaged();
            }
            else
            {
                this.DisposeNative();
            }
        }
        
        public void Dispose()
        {
            this.Dispose(true);
            // Native cleanup has already run, so the runtime is told not to finalize this object.
            GC.SuppressFinalize(this);
        }
    }
}
