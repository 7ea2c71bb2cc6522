using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Dime;
using DeviceManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace DimeTests
{
    /// <summary>
    /// The program as Program.Main starts it: the logger set up once, then the device manager and
    /// the main window through DimeApplication, on the test thread.
    /// </summary>
    public static class App
    {
        private static DimeApplication application;

        public static DimeApplication Started
        {
            get
            {
                if (application == null)
                {
                    // The event log the syslog viewer reads is Mono's file-based one.
                    Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(Path.GetTempPath(), "dime-eventlog-" + Guid.NewGuid().ToString("N")));
                    // The program reads its xml folder beside the folder of the running program,
                    // which is the test host here.
                    string xml = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "..", "xml");
                    Directory.CreateDirectory(xml);
                    foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "xml")))
                        File.Copy(file, Path.Combine(xml, Path.GetFileName(file)), true);
                    TalnoRex.Log.SetCompanyAndProduct(Application.CompanyName, Application.ProductName);
                    Dime.Properties.Settings.Default.BootpPort = StandIn.FreePort();
                    application = new DimeApplication();
                    application.Create().Show();
                    WaitOutDiscovery();
                }
                return application;
            }
        }

        private static readonly BlockingCollection<Action> uiCalls = new BlockingCollection<Action>();
        private static Thread uiThread;

        /// <summary>
        /// Runs a test's body on the one thread that owns the program's windows, as the program
        /// runs everything on its UI thread; exceptions reach the test.
        /// </summary>
        public static void OnUi(Action body)
        {
            lock (uiCalls)
            {
                if (uiThread == null)
                {
                    uiThread = new Thread(() => { foreach (Action call in uiCalls.GetConsumingEnumerable()) call(); }) { IsBackground = true };
                    uiThread.SetApartmentState(ApartmentState.STA);
                    uiThread.Start();
                }
            }
            ExceptionDispatchInfo failure = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                uiCalls.Add(() =>
                {
                    try { body(); }
                    catch (Exception e) { failure = ExceptionDispatchInfo.Capture(e); }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (failure != null)
                failure.Throw();
        }

        /// <summary>
        /// A managed device with the given data, added to the manager as the program adds one.
        /// </summary>
        public static UINetworkDevice AddDevice(DeviceManager dm, Action<NetworkDeviceObject> data)
        {
            NetworkDeviceObject ndo = new NetworkDeviceObject();
            ndo.ManagedDeviceObjectExtention = new ManagedDeviceObject();
            data(ndo);
            UINetworkDevice nd = new UINetworkDevice(dm, ndo);
            dm.AddDevice(nd);
            return nd;
        }

        /// <summary>
        /// Runs the window's messages until a discovery sent now is over, so that its end logs no
        /// line to another test's devices.
        /// </summary>
        public static void WaitOutDiscovery()
        {
            Pump(() => false, Dime.Properties.Settings.Default.DiscoverTimeout + 200);
        }

        /// <summary>
        /// Shows the panel with its item in the main window's View menu, as a user does.
        /// </summary>
        public static void ShowWithViewMenu(WeifenLuo.WinFormsUI.Docking.DockContent panel)
        {
            ToolStripMenuItem view = (ToolStripMenuItem)Started.MainWindow.MainMenuStrip.Items[1];
            view.DropDownItems.Cast<ToolStripItem>().Single(item => item.Text == panel.TabText).PerformClick();
        }

        /// <summary>
        /// Runs the window's messages until done() holds or the time is up; returns done().
        /// </summary>
        public static bool Pump(Func<bool> done, int milliseconds = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return done();
        }
    }
}
