/*
 * Carries one discovery result to NdcEventHandler subscribers. It is filled either from a native
 * AmDiscoverData record through init, or from values that have already been decoded.
 */
using System;

namespace BelvaFen
{
    public partial class NdcEventArgs : EventArgs
    {
        public UInt32 _ip;
        public UInt32 _gw;
        public UInt32 _mask;

        public string _mac;
        public string _name;
        public string _productName;
        public string _versionString;
        public string _serialNumber;
        public string _ndcProtocol;
        public byte[] _defpwd;
        public byte[] _ipv6;

        /// <summary>
        /// Set from connSta by the decoded-values constructor.
        /// </summary>
        public Int32 _ipConfStatus;

        public Int32 ndcType;

        unsafe public NdcEventArgs(Int32 _type, AmDiscoverData* add)
        {
            // Product, version and serial are then forced to "0", replacing whatever init stored
            // in them.
            this.init(_type, add);
            this._productName = "0";
            this._versionString = "0";
            this._serialNumber = "0";
        }

        /// <summary>
        /// Builds the event from already decoded values with no native pointer; _defpwd, _ipv6 and
        /// _ndcProtocol stay null.
        /// </summary>
        public NdcEventArgs( Int32 _type, string macStr, UInt32 ip, UInt32 gw, UInt32 mask, string nameStr, string productStr, string versionStr, string serialStr, Int32 connSta)
        {
            this.ndcType = _type;

            this._ip = ip;
            this._gw = gw;
            this._mask = mask;
            this._mac = macStr;
            this._name = nameStr;
            this._productName = productStr;
            this._versionString = versionStr;
            this._serialNumber = serialStr;
            this._ipConfStatus = connSta;
        }
    }
}
