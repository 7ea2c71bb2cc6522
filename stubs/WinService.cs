// Stand-in for the Windows service control manager (not here): no service is installed, so
// nothing is found, stopped or removed.
namespace Utilities
{
    public static class WinService
    {
        public static bool IsServiceInstalled(string name)
        {
            return false;
        }

        public static void UnInstallService(string name)
        {
        }

        public static void StopService(string name, int timeoutMs)
        {
        }
    }
}
