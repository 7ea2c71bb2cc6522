/*
 * Callback interfaces for discovered devices, discovery on/off state, form refreshes and finished
 * multicast IP sets.
 */
namespace Dime
{
    public interface DiscoveryObserver
    {
        void DeviceDiscovered(DeviceManagement.NetworkDeviceObject device);
        void UpdateDiscoveryState(bool state);
    }

    public interface UINetworkObserver
    {
        void UpdateFormElements();
    }

    public interface MulticastSetObserver
    {
        void MulticastSetFinished(bool state);
    }
}
