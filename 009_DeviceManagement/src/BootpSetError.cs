namespace DeviceManagement
{
    /// <summary>
    /// Result of setting an entry in the bootp table.
    /// </summary>
    public enum BootpSetError
    {
        //ds no duplicate entry in bootp table found
        NoError,
        //ds mac already in table. cannot set the new ip
        MacAlreadyInUse,
        //ds ip already in table. cannot set the new mac
        IpAlreadyInUse,
        //ds client already sent a discover
        MacDiscoverd,
        //ds client already sent a discover but without yiadd field
        IpDiscoverd
    }
}
