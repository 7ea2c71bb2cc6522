using System.IO;
using System.Linq;
using Dime;
using DeviceManagement;
using Xunit;

namespace DimeTests
{
    public class FirmwareTests
    {
        [Fact]
        public void DroppedFirmwareIsUploadedWithProgressAndEndState()
        {
            App.OnUi(() =>
            {
                int port = StandIn.FreePort();
                using (StandIn standIn = new StandIn("name=Fw;ip=127.0.0.81;mask=255.0.0.0;mac=00:a0:f9:00:01:81;product=R1200;serial=S81;password=secret;httpsport=" + port))
                {
                    DeviceManager dm = App.Started.DeviceManager;
                    UINetworkDevice nd = EaspTests.Add("127.0.0.81", port, "secret");
                    Assert.True(App.Pump(() => nd.LoginState && nd.ProductName == "R1200", 20000));

                    string file = Path.Combine(standIn.Folder, "image.r1c");
                    // An image that ends in a line break arrives whole.
                    File.WriteAllBytes(file, new byte[49998].Concat(new byte[] { 13, 10 }).ToArray());
                    // The extension is matched against the product, so .r1c fits R1200 and .r3d
                    // does not.
                    Assert.True(DimeApplication.fwrFile.IsMatchingDevice(nd.ProductName, file));
                    Assert.False(DimeApplication.fwrFile.IsMatchingDevice(nd.ProductName, "image.r3d"));
                    nd.Easp.UploadFirmware(file);
                    Assert.True(App.Pump(() => nd.State == "RequestSuccess", 30000), nd.Action + " " + nd.State);
                    Assert.Equal("UpdateFwrFile", nd.Action);
                    Assert.Equal(100, nd.Device.GetActionProgess());
                    // The StandIn stores the upload under the serial as prefix, so
                    // "S81-image.r1c".
                    Assert.Equal(50000, new FileInfo(Path.Combine(standIn.Folder, "S81-image.r1c")).Length);
                    // The device's file list now starts with the uploaded image.
                    Assert.StartsWith("image.r1c:", standIn.State(0, "files"));
                    dm.DeleteNoNotify(nd);
                }
            });
        }

        /// <summary>
        /// The group-spec file of the data folder gives the firmware extensions also when the
        /// program's own copy is not beside the working folder.
        /// </summary>
        [Fact]
        public void SavedGroupSpecIsReadWithoutTheProgramsCopy()
        {
            // Reads the private GroupspecFilePath field by reflection, from a new FwrFile if the
            // application has none. Renaming the field breaks this test.
            string folder = (string)typeof(FwrFile).GetField("GroupspecFilePath", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(DimeApplication.fwrFile ?? new FwrFile());
            string saved = Path.Combine(folder, "group-spec.xml"), workingFolder = Directory.GetCurrentDirectory();
            // Any existing file is kept so the finally block can restore it.
            string before = File.Exists(saved) ? File.ReadAllText(saved) : null;
            Directory.CreateDirectory(folder);
            File.WriteAllText(saved, "<groups version=\"9.0.0.0\"><group name=\"Test\"><product name=\"TBX\"><box sysdesc=\"T100\" blupExt=\".t1x\"/></product></group></groups>");
            try
            {
                // With the working folder at the root, no group-spec file can be found beside it.
                Directory.SetCurrentDirectory("/");
                // T100 and .t1x exist only in the file written above.
                Assert.True(new FwrFile().IsMatchingDevice("T100", "image.t1x"));
            }
            finally
            {
                Directory.SetCurrentDirectory(workingFolder);
                if (before == null)
                    File.Delete(saved);
                else
                    File.WriteAllText(saved, before);
            }
        }

        [Fact]
        public void MaintAnswersErrorAndBootloaderTextAreRead()
        {
            MaintResult error = new MaintResult("<?xml version=\"1.0\"?><MaintResponse><state>ERROR</state><diagOutput><![CDATA[wrong image]]></diagOutput></MaintResponse>");
            Assert.Equal(MaintResult.MaintState.Error, error.State);
            Assert.Equal("wrong image", error.Info);
            MaintResult progress = new MaintResult("<?xml version=\"1.0\"?><MaintResponse><state>PROGRESS</state><diagOutput>flashing</diagOutput></MaintResponse>");
            Assert.Equal(MaintResult.MaintState.Progress, progress.State);
            Assert.Equal("flashing", progress.Info);
            // Plain bootloader text has no XML, so the state comes from the wording.
            Assert.Equal(MaintResult.MaintState.Ok, new MaintResult("Bootloader: the configuration file was written").State);
            Assert.Equal(MaintResult.MaintState.Error, new MaintResult("Bootloader: checksum wrong").State);
        }
    }
}
