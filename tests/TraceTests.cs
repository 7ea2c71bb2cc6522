using System.IO;
using System.IO.Pipes;
using System.Linq;
using Dime;
using DeviceManagement;
using cli_trace;
using Xunit;

namespace DimeTests
{
    public class TraceTests
    {
        [Fact]
        public void TraceShowsTheDeviceFramesAndStopEndsTheConnection()
        {
            App.OnUi(() =>
            {
                using (StandIn standIn = new StandIn("name=Tracer;ip=127.0.0.91;mac=00:a0:f9:00:01:91;serial=S91;password=secret"))
                {
                    DeviceManager dm = App.Started.DeviceManager;
                    NetworkDeviceObject ndo = new NetworkDeviceObject();
                    ndo.ManagedDeviceObjectExtention = new ManagedDeviceObject();
                    ndo.IPAddress = "127.0.0.91";
                    ndo.Password = "secret";
                    UINetworkDevice nd = new UINetworkDevice(dm, ndo);
                    string traceFile = Path.Combine(standIn.Folder, "trace.txt"), pcapFile = Path.Combine(standIn.Folder, "trace.pcap");
                    string id = App.Started.MainWindow.StartTrace(nd, new traceInterface { ifIndex = 1000, ifDesciption = "ISDN S0" }, 0, 0, false, -1, traceFile,
                        dlgTraceDetails.PCapMode.PCapToFile, pcapFile, -1, 177, false, new trace());
                    // An empty id means the trace was not started.
                    Assert.NotEqual("", id);
                    Assert.True(App.Pump(() => File.Exists(traceFile) && File.ReadAllLines(traceFile).Length >= 3), "no frames");
                    Assert.Contains("D-channel frame 1 from Tracer", File.ReadAllLines(traceFile)[0]);
                    Assert.Equal("1", standIn.State(0, "traces"));
                    // The log control is looked up by its name plus the trace id and must show
                    // more than two entries.
                    Assert.True(App.Pump(() => TraceWindowHdl.GetPanelForId(id).Controls.Find("rtbTraceLog" + id, true).Cast<System.Windows.Forms.ListBox>().Single().Items.Count > 2));

                    TraceWindowHdl.StopTraceService(id);
                    Assert.True(App.Pump(() => standIn.State(0, "traces") == "0"), "connection not ended");
                    byte[] pcap = File.ReadAllBytes(pcapFile);
                    // This is the pcap magic number 0xa1b2c3d4 in little-endian order.
                    Assert.Equal(new byte[] { 0xd4, 0xc3, 0xb2, 0xa1 }, pcap.Take(4));
                    // Offset 20 of the 24-byte pcap header holds the link type, which is the 177
                    // given to StartTrace.
                    Assert.Equal(177, System.BitConverter.ToInt32(pcap, 20));
                    // Besides the file header, at least one 16-byte frame header must have been
                    // written.
                    Assert.True(pcap.Length > 24 + 16);
                }
            });
        }

        [Fact]
        public void WiresharkReadsTheFramesOfTheTracePipe()
        {
            App.OnUi(() =>
            {
                using (StandIn standIn = new StandIn("name=Piper;ip=127.0.0.92;mac=00:a0:f9:00:01:92;serial=S92;password=secret"))
                {
                    string started = Path.Combine(standIn.Folder, "started.txt"), program = Path.Combine(standIn.Folder, "wireshark");
                    // This shell script stands in for Wireshark and records the arguments it was
                    // started with.
                    File.WriteAllText(program, "#!/bin/sh\necho \"$@\" > " + started + "\n");
                    System.Diagnostics.Process.Start("chmod", "+x " + program).WaitForExit();
                    Dime.Properties.Settings.Default.WiresharkProgram = program;
                    NetworkDeviceObject ndo = new NetworkDeviceObject { IPAddress = "127.0.0.92", Password = "secret" };
                    UINetworkDevice nd = new UINetworkDevice(App.Started.DeviceManager, ndo);
                    string id = App.Started.MainWindow.StartTrace(nd, new traceInterface { ifIndex = 1000, ifDesciption = "ISDN S0" }, 0, 0, false, -1, "",
                        dlgTraceDetails.PCapMode.PCapToPipe, "", -1, 177, true, new trace());
                    // The shared default is restored once the trace has started, so other tests
                    // see "wireshark" again.
                    Dime.Properties.Settings.Default.WiresharkProgram = "wireshark";
                    Assert.True(App.Pump(() => File.Exists(started) && File.ReadAllText(started).Contains("pipe")), "Wireshark not started");
                    // The pipe name is the part after the last backslash of the argument. Trim
                    // drops the newline written by echo.
                    string pipe = File.ReadAllText(started).Trim().Split('\\').Last();
                    using (NamedPipeClientStream reader = new NamedPipeClientStream(".", pipe, PipeDirection.In))
                    {
                        reader.Connect(10000);
                        byte[] head = new byte[24 + 16];
                        // A pipe read may return fewer bytes than asked for, so reading continues
                        // until the file header and first frame header are in.
                        for (int got = 0; got < head.Length; )
                            got += reader.Read(head, got, head.Length - got);
                        Assert.Equal(new byte[] { 0xd4, 0xc3, 0xb2, 0xa1 }, head.Take(4));
                        // Offset 8 of the first frame header is the frame's captured length.
                        Assert.True(System.BitConverter.ToInt32(head, 24 + 8) > 16);
                    }
                    TraceWindowHdl.StopTraceService(id);
                }
            });
        }

        /// <summary>
        /// The CAPI trace dialog with a trace file of limited size: a size above 10240 KB keeps
        /// it open, one within closes it with that size.
        /// </summary>
        [Fact]
        public void CapiTraceDialogTakesASizeWithinItsLimit()
        {
            App.OnUi(() =>
            {
                UINetworkDevice nd = new UINetworkDevice(App.Started.DeviceManager, new NetworkDeviceObject { IPAddress = "127.0.0.93" });
                using (Dime.Dialogs.CapiLogCf dialog = new Dime.Dialogs.CapiLogCf(nd))
                {
                    dialog.Show();
                    // The trace file name is a private field, so it is set by reflection.
                    typeof(Dime.Dialogs.CapiLogCf).GetField("capiTraceFile", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(dialog, "capi.txt");
                    ((System.Windows.Forms.RadioButton)dialog.Controls.Find("rbTraceFile", true).Single()).Checked = true;
                    ((System.Windows.Forms.CheckBox)dialog.Controls.Find("cbTraceUpTo", true).Single()).Checked = true;
                    System.Windows.Forms.Control size = dialog.Controls.Find("tbSizeCapiTrace", true).Single();
                    System.Windows.Forms.Button ok = (System.Windows.Forms.Button)dialog.Controls.Find("btnOk", true).Single();
                    size.Text = "20000";
                    ok.PerformClick();
                    // A size of 20000 KB is above the 10240 KB limit, so the dialog keeps no
                    // result and stays open.
                    Assert.Equal(System.Windows.Forms.DialogResult.None, dialog.DialogResult);
                    size.Text = "2000";
                    ok.PerformClick();
                    Assert.Equal(System.Windows.Forms.DialogResult.OK, dialog.DialogResult);
                    Assert.Equal(2000, dialog.CapiTraceSize);
                }
            });
        }

        [Fact]
        public void AtMostTenTracesAreOpen()
        {
            App.OnUi(() =>
            {
                UINetworkDevice nd = new UINetworkDevice(App.Started.DeviceManager, new NetworkDeviceObject());
                string[] ids = Enumerable.Range(0, 11).Select(i => TraceWindowHdl.AddTraceWindow(new TracePanel(nd), nd)).ToArray();
                int opened = ids.Count(id => id != "");
                // The eleventh window is refused with an empty id.
                Assert.Equal("", ids[10]);
                // Each open trace gets a trace object and is stopped, which frees its place for
                // the next window.
                foreach (string id in ids.Where(id => id != ""))
                {
                    TraceWindowHdl.SetTraceForId(id, new trace());
                    TraceWindowHdl.StopTraceService(id);
                }
                string last = TraceWindowHdl.AddTraceWindow(new TracePanel(nd), nd);
                Assert.NotEqual("", last);
                Assert.True(opened <= 10);

                // Closing all traces, as at exit, leaves none to reopen.
                TraceWindowHdl.SetTraceForId(last, new trace());
                TraceWindowHdl.CloseAllServices();
                Assert.Equal("", TraceWindowHdl.ReopenAllTraces(App.Started.MainWindow));
            });
        }
    }
}
