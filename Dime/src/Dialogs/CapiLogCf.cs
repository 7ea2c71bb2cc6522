/*
 * A modal dialog that collects CAPI trace settings for one UINetworkDevice: a trace port, an
 * optional trace file, whether the whole trace or only a limited size is kept, and a set of
 * output-mode flags. The caller reads CapiTracePort, CapiTraceSize, CapiTraceFile and
 * CapiTraceMode once the dialog closes with DialogResult.OK; btnOk_Click is the only place the
 * port and size are validated and stored. The check-box and radio-button handlers set each other's
 * Checked state, so one assignment can run several handlers in a row. Their net effect keeps
 * "trace all" and "trace up to" exclusive, and both are enabled only after a file has been chosen.
 * The file also defines Transitions, a read-only holder of four values.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Forms;
using System.Resources;
using DeviceManagement;
using Dime;


namespace Dime.Dialogs
{
    public partial class CapiLogCf : Form
    {
        /// <summary>
        /// Empty means no file is chosen; btnSelectFile_Click fills it,
        /// rbNoTraceFile_CheckedChanged empties it, and btnOk_Click refuses a file-based trace
        /// while it is empty.
        /// </summary>
        private string capiTraceFile = String.Empty;
        //Mode for displaying trace messages
        /// <summary>Displays long message description</summary>
        const int FL_LONGOUT = 0x01;
        /// <summary>Displays short message description</summary>
        const int FL_SHORTOUT = 0x02;
        /// <summary>Displays decoded trace messages in hexadecimal form</summary>        
        const int FL_HEXOUT = 0x04;

        private UINetworkDevice targetDevice;
        /// <summary>
        /// Assigned only in btnOk_Click after the port text parses to 1..65534.
        /// </summary>
        private int capiTracePort;
        /// <summary>
        /// Assigned only in btnOk_Click; when the size box is not used, it keeps its earlier value,
        /// 0 for a fresh dialog.
        /// </summary>
        private int capiTraceSize;
        /// <summary>
        /// Shows the red marker next to the control that failed validation in btnOk_Click, with
        /// text looked up through rm.
        /// </summary>
        private ErrorProvider errorP = new ErrorProvider();
        private ResourceManager rm;
        /// <summary>
        /// Shows the full trace file path while the pointer rests on rbTraceFile.
        /// </summary>
        private ToolTip capiFileName = new ToolTip();

        public CapiLogCf(UINetworkDevice device)
        {
            // Reads the dialog's localized error texts, such as "CapiPortwrong", "NoFileName" and
            // "CapiTraceSizewrong".
            rm = new ResourceManager(typeof(CapiLogCf));
            targetDevice = device;
            InitializeComponent();
            cbTraceAll.Enabled = false;
            // The designer leaves cbTraceAll checked, so this assignment runs
            // cbTraceAll_CheckedChanged. That handler checks cbTraceUpTo, and
            // cbTraceUpTo_CheckedChanged then enables the size box.
            cbTraceAll.Checked = false;
            // Undoes the cascade above: unchecking runs cbTraceUpTo_CheckedChanged, which disables
            // the size box and sets it to "0". Because rbNoTraceFile starts checked, it does not
            // check cbTraceAll again, so both boxes end up unchecked.
            cbTraceUpTo.Checked = false;
            cbTraceUpTo.Enabled = false;
            tbSizeCapiTrace.Enabled = false;
        }

        /// <summary>
        /// Returns path and file name of the CAPI trace file.
        /// </summary>
        public string CapiTraceFile
        {
            get
            {
                return capiTraceFile;
            }

        }

        /// <summary>
        /// Returns CAPI trace port number.
        /// </summary>
        public int CapiTracePort
        {
            get
            {
                return capiTracePort;
            }

        }

        /// <summary>
        /// Returns CAPI trace buffer size.
        /// </summary>
        public int CapiTraceSize
        {
            get
            {
                return capiTraceSize;
            }

        }

        /// <summary>
        /// Returns CAPI trace mode selected by user.
        /// </summary>
        public int CapiTraceMode
        {
            get
            {
                // Bit flags are OR-ed in from three check boxes. For example, hex plus long
                // description gives 0x04 | 0x01 = 0x05, and nothing checked gives 0.
                int mode = 0;
                if (this.cbModeHex.Checked == true)
                {
                    mode |= FL_HEXOUT;
                }
                if (this.cbLongDescr.Checked == true)
                {
                    mode |= FL_LONGOUT;
                }
                if (this.cbShortDescr.Checked == true)
                {
                    mode |= FL_SHORTOUT;
                }
                return mode;
            }

        }


        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void OnLoad(object sender, EventArgs e)
        {
            // Appends the device name and IP address to the title text loaded from resources.
            this.Text = string.Format("{0}: {1} - {2}", Text, targetDevice.DeviceName, targetDevice.IPAddress);
        }

        /// <summary>
        /// Shows dialog windows for selection of a CAPI trace file name.
        /// </summary>
        private void btnSelectFile_Click(object sender, EventArgs e)
        {
            // Opens the file dialog in the user's Documents folder each time. The designer sets
            // CheckFileExists to false, so a new file name is accepted.
            ofdCapiTaceFile.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            DialogResult result = ofdCapiTaceFile.ShowDialog();

            if (result == DialogResult.OK)
            {
                capiTraceFile = ofdCapiTaceFile.FileName;
                // Only the last backslash-separated part is shown, so "dir\capitrc.txt" shows
                // "capitrc.txt". A name without a backslash is shown whole.
                string[] strtmp = capiTraceFile.Split('\\');
                string str = strtmp[strtmp.Length-1];
                filename.Text = str;
                rbTraceFile.Enabled = true;
                // Checking this runs rbTraceFile_CheckedChanged, which with a non-empty path
                // checks cbTraceAll and clears cbTraceUpTo.
                rbTraceFile.Checked = true;
                if (capiTraceFile.Length != 0)
                {
                    cbTraceAll.Checked = true;
                    cbTraceAll.Enabled = true;
                    cbTraceUpTo.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Stores changed parameters. Closes dialog with DialogResult.OK.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            int newValue = 0x0A4E; //2662
            
           Boolean result = Int32.TryParse(tbCapiPort.Text, out newValue);  // will set newValue to 0 on failure
           // The port is accepted when it parses to 1..65534. Otherwise the box is reset to 2662,
           // and the method returns before the size is checked, so the dialog stays open.
           if (result == true && newValue > 0 & newValue < 65535)
           {
                capiTracePort = newValue;
           }
           else
           {
                errorP.SetError(this.tbCapiPort, rm.GetString("CapiPortwrong"));
                tbCapiPort.Text = "2662";
                return;
           }
            newValue = 0;
            result = false;
            // newValue was already reset to 0 just above, and TryParse overwrites it here anyway.
            result = Int32.TryParse(tbSizeCapiTrace.Text, out newValue);
            // Accepted sizes are 1..10240. Any other size, or one that does not parse, falls
            // through to the file checks below.
            if (result == true && newValue > 0 & newValue < 10241)
            {
                // A valid size is stored and skips every file check, whatever the trace options
                // say.
                capiTraceSize = newValue;
            }else if (cbTraceAll.Checked == true)
            {
                // The whole-trace case needs only a file; CapiTraceSize is left unchanged here.
                if (capiTraceFile.Length == 0)
                {
                    errorP.SetError(this.rbTraceFile, rm.GetString("NoFileName"));
                    return;
                }
            }
            else
            {
                // With rbNoTraceFile checked neither branch applies, and the dialog closes with OK
                // without reading the size box.
                if (rbTraceFile.Checked == true)
                {
                    if (capiTraceFile.Length == 0)
                    {
                        errorP.SetError(this.rbTraceFile, rm.GetString("NoFileName"));
                        return;
                    }
                    else
                    {
                        // A size outside 1..10240 reaches this point: TryParse leaves 0 for an
                        // empty or non-numeric box. A size-limited trace file is refused then.
                        if (newValue < 1 || newValue > 10240)
                        {
                            errorP.SetError(this.tbSizeCapiTrace, rm.GetString("CapiTraceSizewrong"));
                            tbSizeCapiTrace.Text = "0";
                            capiTraceSize = 0;
                            return;
                        }
                    }
                }
            }
            // This is reached only after the port, and when required the file and size, have
            // passed the checks above.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Checking "trace all" clears "trace up to" and empties and locks the size box. Unchecking
        /// it checks "trace up to", so the user moves between the two options.
        /// </summary>
        private void cbTraceAll_CheckedChanged(object sender, EventArgs e)
        {
            if (cbTraceAll.Checked == true)
            {
                cbTraceUpTo.Checked = false;
                tbSizeCapiTrace.Enabled = false;
                tbSizeCapiTrace.Text ="0";
            }
            else
            {
                cbTraceUpTo.Checked = true;
            }
        }

        /// <summary>
        /// Checking "trace up to" clears "trace all" and unlocks the size box. Unchecking it locks
        /// the box and checks "trace all" again unless "no trace file" is selected, so with a file,
        /// one of the two stays checked.
        /// </summary>
        private void cbTraceUpTo_CheckedChanged(object sender, EventArgs e)
        {
            if (cbTraceUpTo.Checked == true)
            {
                cbTraceAll.Checked = false;
                tbSizeCapiTrace.Enabled = true;
            }
            else
            {
                tbSizeCapiTrace.Enabled = false;
                tbSizeCapiTrace.Text = "0";
                // Without this test, clearing both boxes from rbNoTraceFile_CheckedChanged would
                // check "trace all" again.
                if (rbNoTraceFile.Checked == false)
                {
                    cbTraceAll.Checked = true;
                }
            }
        }

        /// <summary>
        /// The order of the next two lines matters. Unchecking cbTraceAll first checks cbTraceUpTo
        /// through its handler, and the next line clears it again. After that, both boxes are
        /// disabled and the stored path is dropped.
        /// </summary>
        private void rbNoTraceFile_CheckedChanged(object sender, EventArgs e)
        {
            if (rbNoTraceFile.Checked == true)
            {
                cbTraceAll.Checked = false;
                cbTraceUpTo.Checked = false;
                cbTraceAll.Enabled = false;
                cbTraceUpTo.Enabled = false;
                capiTraceFile = "";
            }
        }

        /// <summary>
        /// Only when a file is already known does selecting this option check "trace all" and
        /// enable both options. Otherwise they stay disabled until btnSelectFile_Click fills the
        /// path.
        /// </summary>
        private void rbTraceFile_CheckedChanged(object sender, EventArgs e)
        {
            if (rbTraceFile.Checked == true)
            {
                if (capiTraceFile.Length != 0)
                {
                    cbTraceAll.Checked = true;
                    cbTraceUpTo.Checked = false;
                    cbTraceAll.Enabled = true;
                    cbTraceUpTo.Enabled = true;
                }
            }
        }

        private void rbTraceFile_MouseHover(object sender, EventArgs e)
        {
          // Shows the full stored path, while the label shows only the file name.
          capiFileName.SetToolTip(this.rbTraceFile, this.capiTraceFile);
        }


    }

}

namespace Dime
{
    /// <summary>
    /// Holds a current state, an event, a new state and a TAction, all set once in the constructor
    /// and exposed only through getters.
    /// </summary>
    class Transitions
    {
        int currentState;
        int tEvent;
        int newState;
        TAction action;

        public Transitions(int _currentState, int _event, int _newState, TAction _action)
        {
            currentState = _currentState;
            tEvent = _event;
            newState = _newState;
            action = _action;
        }

        public int CurrentState
        {
            get { return currentState; }

        }

        public int TEvent
        {

            get { return tEvent; }

        }

        public int NewState
        {

            get { return newState; }

        }

        public TAction Action
        {
            get { return action; }

        }


    }

}
