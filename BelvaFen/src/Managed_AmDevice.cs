/*
 * Holds managed copies of a discovered device's address, mask, gateway, name, MAC and status
 * flags. It also forwards password, IP-status and error-code calls to a native AmDevice pointer.
 * Because that pointer is static, every instance sends those calls to the same native device. The
 * getters such as IpGet and NameGet only read back fields that other code sets directly.
 */
using System;
using System.Runtime.InteropServices;

namespace BelvaFen
{
    public unsafe class Managed_AmDevice
    {
        /// <summary>
        /// Static, so it is shared by all instances rather than belonging to one device.
        /// </summary>
        static public AmDevice* pInner;

        private bool notFoundField;
        private bool virginField;

        private ushort ipStatusField;

    	private String macField;
        private string nodeNameField;

        /// <summary>
        /// Public and written directly by other code; IpGet, GwGet and MaskGet only read these
        /// fields back.
        /// </summary>
        public uint ipAddr = 0;

        public uint gwAddr = 0;

        public uint subnetMask = 0;

        unsafe public Managed_AmDevice()
        {
            // A new device starts flagged as not found until something clears the flag.
            notFound = true;
        }

        /// <summary>
        /// The base version ignores amData and reports 0; it is virtual so a subclass can override
        /// it.
        /// </summary>
        public virtual unsafe Int32 Update(AmData* amData)
        {
            return 0;
        }

        unsafe public Int32 SetPassword(string sPassword)
        {
            Int32 nReturn;

            // The ANSI copy lives in unmanaged memory and is freed right after the native call
            // returns, so the native side must not keep the pointer. A null password gives
            // IntPtr.Zero, which then reaches the native call as a null pointer.
            IntPtr iptr = Marshal.StringToHGlobalAnsi(sPassword);

            nReturn = AmDevice.SetPassword(pInner, (sbyte*)iptr.ToPointer());

            Marshal.FreeHGlobal(iptr);

            return nReturn;
        }

        public unsafe void IpStatusSet(uint ipStatus)
        {
            // The cast keeps only the low 16 bits in the default unchecked context: 70000 becomes
            // 4464.
            AmDevice.IpStatusSet(pInner, (ushort) ipStatus);
        }

        public unsafe Int32 ErrorGetCode()
        {
            return AmDevice.ErrorGetCode(pInner);
        }

        public string NameGet()
        {
            // Returns the nodeName property, which is null until it is set.
            return this.nodeName;
        }

        public UInt32 IpGet()
        {
            return this.ipAddr;
        }
        public UInt32 GwGet()
        {
            return this.gwAddr;
        }

        public UInt32 MaskGet()
        {
            return this.subnetMask;
        }
		
		

        public Boolean VirginStatus
        {
            get
            {
                return this.virginField;
            }
            set
            {
                this.virginField = value;
            }
        }

        public Boolean notFound
        {
            get
            {
                return this.notFoundField;
            }
            set
            {
                this.notFoundField = value;
            }
        }

        public ushort ipStatus
        {
            get
            {
                return this.ipStatusField;
            }
            set
            {
                this.ipStatusField = value;
            }
        }

        public String macAddress
        {
            get
            {
                return this.macField;
            }
            set
            {
                this.macField = value;
            }
        }

        public String nodeName
        {
            get
            {
                return this.nodeNameField;
            }
            set
            {
                this.nodeNameField = value;
            }
        }


    }
}
