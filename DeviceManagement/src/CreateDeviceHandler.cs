namespace DeviceManagement
{
    //ds delegate used by the factory to create a new device object of a registered type
    public delegate DeviceObject CreateDeviceHandler();
}
