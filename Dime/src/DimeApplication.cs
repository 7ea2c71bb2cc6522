using System.Threading;
using System.Windows.Forms;
using DeviceManagement;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("DimeTests")]

namespace Dime
{
    /// <summary>
    /// The program: creates the device manager and the main window, connects the logger to them
    /// and runs the window until it closes.
    /// </summary>
    public class DimeApplication
    {
        public static FwrFile fwrFile;

        public MainForm MainWindow { get; private set; }

        public DeviceManager DeviceManager { get; private set; }

        /// <summary>
        /// Builds the device manager and the main window on the calling (UI) thread.
        /// </summary>
        public MainForm Create()
        {
            if (!(SynchronizationContext.Current is WindowsFormsSynchronizationContext))
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            fwrFile = new FwrFile();
            DeviceManager = new DeviceManager();
            TalnoRex.Log.RegisterLogObserver(DeviceManager);
            TalnoRex.Log.Activate();
            MainWindow = new MainForm(DeviceManager);
            TraceWindowHdl.mainForm = MainWindow;
            return MainWindow;
        }

        public void Run(string[] args)
        {
            Application.Run(Create());
            // The HTTPS workers are foreground threads: they would keep the process alive.
            EaspControl.EaspCtrl.StopThreads();
        }
    }
}
