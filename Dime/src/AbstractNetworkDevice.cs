/*
 * Defines the contracts for managed network devices. IINetworkDeviceBase exposes a device's
 * addressing, credentials, identity, reachability, file and IP-setting state. INetworkDevice adds
 * a request wrapper, an error value and serial-number checks. ActionState and IPSetStatus are
 * passed together into UpdateIpSetState to report how far an IP change has got.
 */
namespace Dime
{
    using System;
    using System.Collections.Generic;


    using global::DeviceManagement;

    using RALSABEX.Net3;
    using System.Net;

    /// <summary>
    /// Stage or outcome of a device request. UpdateIpSetState receives it alongside an IPSetStatus.
    /// </summary>
    public enum ActionState
    {
        RequestPending,
        LoginFailed,
        TransferRequest,
        RequestActive,
        RequestSuccess,
        RequestFailed,
        RequestCancelled
    }

    /// <summary>
    /// The explicit values fix each member's number. An unset field of this type reads as
    /// NoDataSet, because that member is 0.
    /// </summary>
    public enum IPSetStatus
    {
        NoDataSet = 0,
        IPSetRequest = 1,
        IPSetInProgressHttps = 2,
        IPSetInProgressMulticast = 3

    }

    public interface IINetworkDeviceBase
    {
        string UserName { get; }

        string IPAddress { get; set; }

        int HttpsPort { get; set; }

        int HttpPort { get; set; }

        /// <summary>
        /// Exists beside the IPAddress setter, so implementers can change the address through a
        /// method as well as the property.
        /// </summary>
        void SetIpAddress(string ip);

        string oldIPAddress { get; set; }

        string IFtype { get; set; }

        string Password { get; set; }

        string SerialNumber { get; set; }

        string Location_Gui { get; set; }

        string Location { get; set; }

        string UrlName { get; set; }

        bool PingDevice { get; set; }

        bool PingState { get; set; }

        bool LoginState { get; set; }

        string SoftwareVersion { get; set; }

        string ProductName { get; set; }

        string ProductID { get; set; }

        string DeviceName { get; set; }

        string SubnetMask { get; set; }

        long UpTime { get; set; }

        string SysUpTime { get; }

        string Gateway { get; set; }

        string MacAddress { get; set; }

        DeviceManagement.NetworkDeviceObject.IPAddressModeEnum IPAddressMode { get; set; }

        DeviceManagement.NetworkDeviceObject Device { get; }

        string TargetPassword { get; }

        void UpdateCurrentCommand(string description, string state);
        void EnqueueEvent(DeviceEvent e);

        IPSetStatus IPSetState { get; }

        string TargetIP { get; set; }

        AdditionalData AddData { get; }

        bool MulticastSetIpPossible { get; }

        bool IsAmbiguousIP { get; set; }

        bool HttpSetIpPossible { get; }

        /// <summary>
        /// Takes the kind of IP-setting action and the state it has reached as separate arguments.
        /// </summary>
        void UpdateIpSetState(IPSetStatus action, ActionState actionState);

        void IsInDiscoveredState(DateTime lastDiscoveryReq);

        string BootpCfFile {get;}

        Dictionary<string, FileData> Files { get; set; }

        List<string> ConfigFiles { get; set; }

    }

    /// <summary>
    /// Extends the base contract with request handling and serial-number bookkeeping.
    /// </summary>
    public interface INetworkDevice : IINetworkDeviceBase
    {
        // #### Proprties ####
        RequestWrapperEasp Easp { get; }

        void CheckAddNewSerialNr(string serial);

        EaspControl.EaspErrors EaspError { set; get; }

        bool IsKnownSerialNr(string serial);
    }

    /// <summary>
    /// Internal, so code outside this assembly cannot use it.
    /// </summary>
    internal enum ErrorType
    {
        NoError,
        NoNum,
        InvalidValueRange
    }
}
