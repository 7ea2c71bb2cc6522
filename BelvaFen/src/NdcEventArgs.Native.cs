using System;

namespace BelvaFen
{
    public partial class NdcEventArgs
    {
        unsafe private void init(Int32 _type, AmDiscoverData* add)
        {
            this.ndcType = _type;
            this._ip = add->ip;
            this._gw = add->gw;
            this._mask = add->mask;
            // Copies the native text up to its terminator into managed strings.
            this._mac = new string(add->mac);
            this._name = new string(add->name);
            this._ipConfStatus = add->ipConfStatus;
        }
    }
}
