using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace DimeTests
{
    /// <summary>
    /// The device stand-in as the README starts it, playing the devices of the given states.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        private readonly Process process;
        /// <summary>
        /// Each instance gets its own folder, so state files never mix between instances.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N"));
        public readonly int DiscoveryPort = FreePort();

        public StandIn(params string[] devices)
        {
            Directory.CreateDirectory(Folder);
            List<string> args = new List<string> { Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeviceStandIn.exe"), "--discovery", DiscoveryPort.ToString() };
            for (int i = 0; i < devices.Length; i++)
            {
                // Semicolons become line breaks, giving the key=value lines that State reads.
                File.WriteAllText(StateFile(i), devices[i].Replace(";", "\n"));
                args.Add(StateFile(i));
            }
            // Each argument is quoted so paths with spaces stay whole.
            process = Process.Start(new ProcessStartInfo("mono", string.Join(" ", args.Select(a => "\"" + a + "\""))) { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until the process writes its first line, so requests only start after that.
            process.StandardOutput.ReadLine();
        }

        public string StateFile(int device)
        {
            return Path.Combine(Folder, "device" + device + ".txt");
        }

        /// <summary>
        /// A value of the device's state file, as the stand-in last wrote it.
        /// </summary>
        public string State(int device, string key)
        {
            // The first line with the key wins, and a missing key gives "".
            return File.ReadAllLines(StateFile(device)).Where(l => l.StartsWith(key + "=")).Select(l => l.Substring(key.Length + 1)).FirstOrDefault() ?? "";
        }

        public static int FreePort()
        {
            // Port 0 lets the system pick a port, and the listener is stopped so the port is free
            // again for the caller.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            // The process is killed if still running and waited for before its folder is deleted.
            if (!process.HasExited)
                process.Kill();
            process.WaitForExit();
            try
            {
                // IOException is swallowed, so a folder still in use is left behind without
                // failing the test.
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
