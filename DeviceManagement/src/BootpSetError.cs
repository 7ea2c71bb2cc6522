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
        IpDiscoverd,

        // the names the other parts use for these results
        Success = NoError,
        macAlreadyInUse = MacAlreadyInUse,
        ipDiscoverAlreadyInUse = IpAlreadyInUse,
        WarningMacAddressDiscovered = MacDiscoverd,
        ipIsDiscoverd = IpDiscoverd,
        //ds the entry names a config file that stays on the bootp server
        WarningCfFileRemainedOnBootd
    }
}
