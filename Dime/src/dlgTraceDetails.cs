/*
 * Collects trace settings for one selected trace interface: the ISDN channel, decoding options, an
 * optional trace text file with a size cap, and optional pcap output to a file or a named pipe
 * with a link type. Choosing an interface runs SetCheckButtons, which enables and pre-checks the
 * option boxes for that interface type, and SetcbLinkType, which picks a matching link type. On
 * OK, btTraceAdvOk_Click folds the enabled, checked boxes into one bit mask and reads the channel
 * number. It then runs checkTraceSettings and checkPcapSettings, and it sets DialogResult.OK and
 * closes only if both pass. The caller reads the results from the public properties after the
 * dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using MultiColumnComboBox;
using cli_trace;

namespace Dime
{
    /// <summary>
    /// Dialog to set up advanced trace settings
    /// </summary>
    public partial class dlgTraceDetails : Form
    {

        #region Trace Constants

        /// <summary>
        /// Where pcap output goes; SetPcapDeps and checkPcapSettings branch on these values.
        /// </summary>
        public enum PCapMode { PCapHide, PCapOff, PCapToPipe, PCapToFile };
        /// <summary>
        /// Codes compared with traceInterface.ifType in SetCheckButtons; the D and B values are
        /// also passed directly when the user switches the channel radio buttons.
        /// </summary>
        private const UInt32 CHANTYPE_DCHAN = 0;
        private const UInt32 CHANTYPE_BCHAN = 1;
        private const UInt32 CHANTYPE_ATM = 3;
        private const UInt32 CHANTYPE_LAN = 6;
        private const UInt32 CHANTYPE_LAN8023 = 7;

        /// <summary>
        /// Each B-channel mode takes its own bit in the low 18 bits, so modes can be OR-ed
        /// together; for example, text plus PPP gives 0x4 | 0x100 = 0x104.
        /// </summary>
        private const UInt32 BCHAN_MODE_HEX = 0x00000001;
        private const UInt32 BCHAN_MODE_L2 = 0x00000002;
        private const UInt32 BCHAN_MODE_TEXT = 0x00000004;
        private const UInt32 BCHAN_MODE_IP = 0x00000008;
        private const UInt32 BCHAN_MODE_L3 = 0x00000010;
        private const UInt32 BCHAN_MODE_RAW = 0x00000020;
        private const UInt32 BCHAN_MODE_HEXFULL = 0x00000040;
        private const UInt32 BCHAN_MODE_FAX = 0x00000080;
        private const UInt32 BCHAN_MODE_PPP = 0x00000100;
        private const UInt32 BCHAN_MODE_ASYNC = 0x00000200;
        private const UInt32 BCHAN_MODE_EFT = 0x00000400;
        private const UInt32 BCHAN_MODE_IPX = 0x00000800;
        private const UInt32 BCHAN_MODE_FR = 0x00001000;
        private const UInt32 BCHAN_MODE_APPPX75 = 0x00002000;
        private const UInt32 BCHAN_MODE_AT = 0x00004000;
        private const UInt32 BCHAN_MODE_V120 = 0x00008000;
        private const UInt32 BCHAN_MODE_ASYNCHEX = 0x00010000;
        private const UInt32 BCHAN_MODE_ASYNCHEXFULL = 0x00020000;

        // For trace body parser do not mix with above BCHAN_MODES
        private const UInt32 BCHAN_MODE_DTIME = 0x80000000;

        /// <summary>
        /// D-channel bits sit in bits 24 to 27, clear of the B-channel bits, so btTraceAdvOk_Click
        /// can OR both kinds into one mask; Layer 2 alone yields 0x00000002 | 0x01000000 =
        /// 0x01000002.
        /// </summary>
        private const UInt32 DCHAN_MODE_L2 = 0x01000000;
        private const UInt32 DCHAN_MODE_L3 = 0x02000000;
        private const UInt32 DCHAN_MODE_TEI = 0x04000000;
        private const UInt32 DCHAN_MODE_CREF = 0x08000000;

        #endregion

        /// <summary>
        /// Bound to mcbTraceIfSelection; the constructor reads element 0, so the list must hold at
        /// least one interface.
        /// </summary>
        private List<traceInterface> _interfaces;
        /// <summary>
        /// Source for cbLinkType in the same order, so combo index i matches _linkinterfaces[i],
        /// which SetcbLinkType relies on when it sets SelectedIndex.
        /// </summary>
        private List<LinkInterface> _linkinterfaces;

        /// <summary>
        /// Seed the check states in SetCheckButtons for D and B channels; on OK, b_flags is rebuilt
        /// from scratch, and d_flags is only read.
        /// </summary>
        private UInt32 b_flags = BCHAN_MODE_PPP;
        private UInt32 d_flags = DCHAN_MODE_L2 | DCHAN_MODE_L3;
        /// <summary>
        /// A second ErrorProvider besides the designer's errorProvider; the file-name and channel
        /// checks report through this one.
        /// </summary>
        private ErrorProvider errorP = new ErrorProvider();
        /// <summary>
        /// Shared tooltip that shows the full path of a chosen file, because the labels show only
        /// the last path segment.
        /// </summary>
        private ToolTip tp = new ToolTip();

        /// <summary>
        /// Outputs for the caller; the setters are private, so only this dialog writes them.
        /// </summary>
        public int _currentIdx { get; private set; }
        public traceInterface IF { get; private set; }
        public int channelType { get; private set; }
        public UInt32 flags { get; private set; }
        public Boolean SetFilter { get; private set; }

        public String TraceFile { get; private set; }
        /// <summary>
        /// Byte limits set on OK; -1 means no limit was requested.
        /// </summary>
        public int PacpLen { get; private set; }
        public int TraceLen_trace { get; private set; }
        public String PcapFile { get; private set; }
        public PCapMode TracePcapMode { get; private set; }
        public Boolean LaunchWireShark { get; private set; }
        public int LinkType { get; private set; }

        public dlgTraceDetails(List<traceInterface> _ifs, List<LinkInterface> _lfs)
        {

            // The LAN and default branches of SetCheckButtons read flags rather than b_flags, so
            // this start value pre-checks IP for those interface types.
            flags = BCHAN_MODE_IP;

            TraceFile = "";
            PcapFile = "";
            LaunchWireShark = false;

            _interfaces = _ifs;
            _linkinterfaces = _lfs;
            // Must run before any control below is touched.
            InitializeComponent();

            cbFilterTrace.Checked = true;

            // Fills the link types only when the designer left the list empty, in _linkinterfaces
            // order.
            if (cbLinkType.Items.Count == 0)
            {
                int i = 0;
                //fill LinkTypes only when there are non!
                for (i = 0; i < _linkinterfaces.Count; i++)
                {
                    cbLinkType.Items.Add(_linkinterfaces[i].chantypename);
                }
            }
            // Selects the first entry so that SelectedItem is not null when checkPcapSettings
            // reads it.
            if (cbLinkType.Items.Count > 0)
                cbLinkType.SelectedIndex = 0;

            // Configures the option boxes for the first interface, which the combo box also shows
            // first once it is bound.
            SetCheckButtons((UInt32)(_interfaces[0].ifType));

            rbAll.Checked = true;
		    // rbNoPcap is already checked by the designer, so setting it again raises no
		    // CheckedChanged; this is why SetPcapDeps is called explicitly next.
		    rbNoPcap.Checked = true;
            SetPcapDeps(PCapMode.PCapOff);
            TracePcapMode = PCapMode.PCapOff;
            mcbTraceIfSelection.DataSource = _interfaces;
            mcbTraceIfSelection.ValueMember = "ifDesciption";
            MinimizeBox = false;
            MaximizeBox = false;
            // With no control box the dialog closes only through OK, Cancel or the Esc key mapped
            // to CancelButton.
            ControlBox = false;
        }

        /// <summary>
        /// Validates the trace-file section and returns false after flagging the offending control.
        /// With "up to" checked, the entry in KB must parse, be non-zero and be at most 10 * 1024;
        /// 5 becomes 5 * 1024 = 5120 bytes. A file must also have been picked with bFileName.
        /// </summary>
        private Boolean checkTraceSettings()
        {
            if (rbUpTo_trace.Checked)
            {
                int len = 0;
                bool ok = int.TryParse(tbTraceLen_trace.Text, out len);
                if (ok == false || len == 0 || len > 10 * 1024)
                {
                    errorProvider.SetError(tbTraceLen_trace, Translations.StringTable.GetString("ErrorTraceLen"));
                    return false;
                }
                TraceLen_trace = len * 1024;

                // Taken together, these branches fail exactly when TraceFile is empty, so any size
                // cap requires a chosen file.
                if (TraceFile.Length == 0 || TraceLen_trace == 0)
                {
                    if (TraceFile.Length == 0 && TraceLen_trace > 0)
                    {
                        errorProvider.SetError(bFileName, Translations.StringTable.GetString("TraceFileblank"));
                        return false;
                    }
                    else if (TraceFile.Length <= 0)
                    {
                        errorProvider.SetError(bFileName, Translations.StringTable.GetString("TraceFileblank"));
                        return false;
                    }
                }
            }
            else
            {
                // Without a cap, the file radio still needs a name shown in the label.
                if(lbFile.Checked)
                {
                    if (tbFilename.Text.Length <= 0)
                    {
                      errorP.SetError(bFileName, Translations.StringTable.GetString("PcapFileblank"));
                      return false;
                    }
                 }
             }
            // Clears any earlier pick, so the caller sees an empty TraceFile when no file is
            // wanted.
            if(rbNoTraceFile.Checked)
            {
                tbFilename.Text = "";
                TraceFile = "";
            }
            return true;
        }

        /// <summary>
        /// Validates the pcap section and records the mode and link type. File mode needs a name in
        /// lUseFilePcap and takes an optional cap in KB with the same range as the trace cap. Pipe
        /// and off modes clear PcapFile.
        /// </summary>
        private Boolean checkPcapSettings()
        {
            if (rbUseFile.Checked)
            {
                if (lUseFilePcap.Text.Length <= 0)
                {
                    errorP.SetError(button1, Translations.StringTable.GetString("PcapFileblank"));
                    return false;
                }

                // SelectedItem is non-null only when the link-type list has entries, which the
                // constructor then selects.
                String selectedLinktype = cbLinkType.SelectedItem.ToString();
                SetLinkType(selectedLinktype);

                TracePcapMode = PCapMode.PCapToFile;
                if (rbUpTo.Checked)
                {
                    int len = 0;
                    bool ok = int.TryParse(tbPcapLen.Text, out len);
                    if (ok == false || len == 0 || len > 10 * 1024)
                    {
                        errorProvider.SetError(tbPcapLen, Translations.StringTable.GetString("ErrorTraceLen"));
                        return false;
                    }
                    PacpLen = len*1024;
                }
            }
            else if (rbUseNamedPipe.Checked)
            {
                TracePcapMode = PCapMode.PCapToPipe;
                String selectedLinktype = cbLinkType.SelectedItem.ToString();
                SetLinkType(selectedLinktype);
                PcapFile = "";
            }
            else if (rbNoPcap.Checked)
            {
                TracePcapMode = PCapMode.PCapOff;
                PcapFile = "";
            }
            // SetPcapDeps enables the Wireshark box only in pipe mode, so in practice this is set
            // only for pipe output; it is never reset here, only left at its constructor value.
            if (cbLaunchWireshark.Enabled && cbLaunchWireshark.Checked)
            {
                LaunchWireShark = true;
            }
            return true;
        }


        private void btTraceAdvOk_Click(object sender, EventArgs e)
        {
            // Takes the interface from the combo again, so IF matches what is shown even if no
            // selection event fired.
            IF = (traceInterface)mcbTraceIfSelection.SelectedItem;

            // No limit unless checkTraceSettings or checkPcapSettings sets a cap.
            PacpLen = -1;
            TraceLen_trace = -1;
            // Starts from the parser timing bit and adds only boxes that are both enabled and
            // checked, so checks left on boxes that SetCheckButtons or fax mode disabled are
            // ignored. For example, Hex plus Layer 2 and Layer 3 give 0x80000000 | 0x01 | 0x02 |
            // 0x01000000 | 0x10 | 0x02000000 = 0x83000013.
            b_flags = BCHAN_MODE_DTIME;
            if(cbASC.Enabled && cbASC.Checked)
                b_flags |= BCHAN_MODE_TEXT;
            if (cbAsynchronousHDLC.Enabled && cbAsynchronousHDLC.Checked)
                b_flags |= BCHAN_MODE_ASYNC;
            if (cbPPP.Enabled && cbPPP.Checked)
                b_flags |= BCHAN_MODE_PPP;
            if(cbLayer2.Enabled && cbLayer2.Checked)
                b_flags |= BCHAN_MODE_L2 | DCHAN_MODE_L2;
            if(cbLayer3.Enabled && cbLayer3.Checked)
                b_flags |= BCHAN_MODE_L3 | DCHAN_MODE_L3;
            if(cbIP.Enabled && cbIP.Checked)
                b_flags |= BCHAN_MODE_IP;
            if (cbFaxG3.Enabled && cbFaxG3.Checked)
                b_flags |= BCHAN_MODE_FAX | BCHAN_MODE_AT;
            if (cbFrameRelay.Enabled && cbFrameRelay.Checked)
                b_flags |= BCHAN_MODE_FR;
            if (cbAsyncPPP.Enabled && cbAsyncPPP.Checked)
                b_flags |= BCHAN_MODE_APPPX75;
            b_flags |= (UInt32)(cbHex.Enabled && cbHex.Checked ? BCHAN_MODE_HEX : 0);
            flags = b_flags;
            SetFilter = cbFilterTrace.Checked;
            // For a B channel the typed number is stored; an empty or unparsable entry shows an
            // error, resets the text to "1" and returns with the dialog still open.
            if (rbBChan.Checked)
            {
                if (tbChanNum.Text != "")
                {
                    Int32 outVal = 1;
                    if (Int32.TryParse(tbChanNum.Text.ToString(), out outVal))
                        channelType = outVal;
                    else
                    {
                        errorP.SetError(tbChanNum, Translations.StringTable.GetString("BChanwrongvalue"));
                        tbChanNum.Text = "1";
                        return;
                    }
                }
                else
                {
                    // channel must not be empty
                    errorP.SetError(tbChanNum, Translations.StringTable.GetString("BChanblank"));
                    tbChanNum.Text = "1";
                    return;
                }
            }
            // A D channel is stored as 0; when both radios are disabled (LAN and other types),
            // channelType keeps its previous value.
            if (rbDChan.Checked)
                channelType = 0;

            // Trace checks run before pcap checks; a failure returns and leaves the dialog open,
            // although IF and flags were already written above.
            if (!checkTraceSettings()) 
                return;

            if (!checkPcapSettings()) 
                return;

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Looks up the pcap type whose chantypename equals the text of the current combo
        /// selection; the last match wins, and no match leaves LinkType unchanged.
        /// </summary>
        private void SetLinkType(String name)
        {
            int i = 0;
            String selectedLinktype = cbLinkType.SelectedItem.ToString();
            for (i = 0; i < _linkinterfaces.Count; i++)
            {
                if (_linkinterfaces[i].chantypename == selectedLinktype)
                    LinkType = _linkinterfaces[i].pcaptype;
            }

        }

        /// <summary>
        /// Selects the first link type whose name equals the given interface description, and maps
        /// "PPP" to the "LAN" entry; with no match, the selection and LinkType stay as they were.
        /// </summary>
        private void SetcbLinkType(String value)
        {
            int i = 0;
            for (i = 0; i < _linkinterfaces.Count; i++)
            {
                if (value == "PPP" && _linkinterfaces[i].chantypename == "LAN")
                {
                    cbLinkType.SelectedIndex = i;
                    SetLinkType("LAN");
                    break;
                }
                else if (_linkinterfaces[i].chantypename == value)
                {
                    cbLinkType.SelectedIndex = i;
                    SetLinkType(value);
                    break;
                }
            }
        }

        /// <summary>
        /// Starts with every option enabled and lets each case switch off what does not apply, then
        /// applies the enabled states once at the end. cbIP stays enabled, and cbHex, cbLayer2 and
        /// cbLayer3 are never disabled here.
        /// </summary>
        private void SetCheckButtons(UInt32 iIfType)
        {
            Boolean chkASC = true;
            Boolean chkAsynchronousHDLC = true;
            Boolean chkPPP = true;
            Boolean chkIP = true;
            Boolean chkFaxG3 = true;
            Boolean chkAsyncPPP = true;
            Boolean chkFrameRelay = true;

            switch (iIfType)
            {
                // D channel: the B-channel protocol boxes are turned off, the layer labels name
                // the D-channel protocols, and the channel number is locked.
                case CHANTYPE_DCHAN:                
                    // Allow D or B channel.                
                    rbDChan.Enabled = true;
                    rbBChan.Enabled = true;
                    rbDChan.Select();
                                                            // Disable the B Channel Options
                    chkASC = false;                // ... for a D Channel
                    chkAsynchronousHDLC = false;            // ... for a D Channel
                    chkPPP = false;                // ... for a D Channel
                    chkAsyncPPP = false;                    // ... for a D Channel
                    chkFrameRelay = false;        // ... for a D Channel
                    chkFaxG3 = false;
                    // Fill all the checks based on the flags.
                    cbHex.Checked = IsChecked(b_flags & BCHAN_MODE_HEX);
                    cbLayer2.Checked = IsChecked(d_flags & DCHAN_MODE_L2);
                    cbLayer3.Checked = IsChecked(d_flags & DCHAN_MODE_L3);
                    cbIP.Checked = IsChecked(d_flags & BCHAN_MODE_IP);
                    cbASC.Checked = false;
                    cbAsynchronousHDLC.Checked = false;
                    cbPPP.Checked = false;
                    cbFrameRelay.Checked = false;
                    cbAsyncPPP.Checked = false;
                    cbFaxG3.Checked = false;
                    cbLayer2.Text = "Q.921 (Layer 2)";
                    cbLayer3.Text = "Q.931, X.31 (Layer 3)";
                    tbChanNum.Enabled = false;
                    
                    break;
                // B channel: every box is pre-checked from the matching b_flags bit, and the
                // channel number becomes editable.
                case CHANTYPE_BCHAN:

                    // Fill all the checks based on the flags.
                    cbHex.Checked = IsChecked(b_flags & BCHAN_MODE_HEX);
                    cbASC.Checked = IsChecked(b_flags & BCHAN_MODE_TEXT);
                    cbAsynchronousHDLC.Checked = IsChecked(b_flags & BCHAN_MODE_ASYNC);
                    cbPPP.Checked = IsChecked(b_flags & BCHAN_MODE_PPP);
                    cbLayer2.Checked = IsChecked(b_flags & BCHAN_MODE_L2);
                    cbLayer3.Checked = IsChecked(b_flags & BCHAN_MODE_L3);
                    cbIP.Checked = IsChecked(b_flags & BCHAN_MODE_IP);
                    cbFrameRelay.Checked = IsChecked(b_flags & BCHAN_MODE_FR);
                    cbAsyncPPP.Checked = IsChecked(b_flags & BCHAN_MODE_APPPX75);
                    tbChanNum.Enabled = true;
                    cbLayer2.Text = "HDLC, X.75 (Layer 2)";
                    cbLayer3.Text = "X.25 (Layer 3)";
                    // Matches cbFaxG3_CheckedChanged, because fax excludes the other B-channel
                    // protocols.
                    if ((b_flags & BCHAN_MODE_FAX) > 0)
                    {
                        // Disable these when in fax mode.
                        chkASC = false;            // ... in fax mode
                        chkAsynchronousHDLC = false;        // ... in fax mode
                        chkPPP = false;            // ... in fax mode
                        chkAsyncPPP = false;                // ... in fax mode
                        chkFrameRelay = false;        // ... in fax mode
                        cbFaxG3.Checked = true;
                    }
                    else
                    {
                        cbFaxG3.Checked = false;
                    }
                    break;
                // LAN types allow no channel choice and no B-channel protocol, only hex, layers
                // and IP.
                case CHANTYPE_LAN:
                case CHANTYPE_LAN8023:
                    {
                        cbLayer2.Text = "Layer 2";
                        cbLayer3.Text = "Layer 3";
                        // Allow nothing.
                        rbDChan.Enabled = false;
                        rbBChan.Enabled = false;
                        tbChanNum.Enabled = false;
                        chkASC = false;                    // ... for a LAN Channel
                        chkAsynchronousHDLC = false; // ... for a LAN Channel
                        chkPPP = false;                // ... for a LAN Channel
                        chkAsyncPPP = false;                    // ... for a LAN Channel
                        chkFrameRelay = false;            // ... for a LAN Channel
                        chkFaxG3 = false;            // ... for a LAN Channel

                        cbHex.Checked = IsChecked(flags & BCHAN_MODE_HEX);
                        cbLayer2.Checked = IsChecked(d_flags & DCHAN_MODE_L2);
                        cbLayer3.Checked = IsChecked(d_flags & DCHAN_MODE_L3);
                        cbIP.Checked = IsChecked(flags & BCHAN_MODE_IP);
                    }
                    break;
                default:
                    rbDChan.Enabled = false;
                    rbBChan.Enabled = false;
                    chkASC = false;                        // ... for any other Channel
                    chkAsynchronousHDLC = false;            // ... for any other Channel
                    // PPP stays available only for ATM: ifType 3 enables it, while any other
                    // unlisted value, such as 2, disables it.
                    chkPPP = (iIfType == CHANTYPE_ATM ? true : false);                // ... only for ATM
                    chkAsyncPPP = false;                        // ... for any other Channel
                    chkFrameRelay = false;            // ... for any other Channel
                    chkFaxG3 = false;                // ... for any other Channel
                    cbHex.Checked = IsChecked(flags & BCHAN_MODE_HEX);
                    cbPPP.Checked = IsChecked(flags & BCHAN_MODE_PPP);
                    cbLayer2.Checked = IsChecked(flags & DCHAN_MODE_L2);
                    cbLayer3.Checked = IsChecked(flags & DCHAN_MODE_L3);
                    cbIP.Checked = IsChecked(flags & BCHAN_MODE_IP);
                    cbASC.Checked = false;
                    cbAsynchronousHDLC.Checked = false;
                    cbFrameRelay.Checked = false;
                    cbAsyncPPP.Checked = false;
                    cbFaxG3.Checked = false;
                    // Default layer 2 and 3 for ATM and Eth.
                    cbLayer2.Text = "Q.921 (Layer 2)";
                    cbLayer3.Text = "Q.931 (Layer 3)";

                    break;
            }
            // Applied after all Checked changes above, so these values override anything
            // cbFaxG3_CheckedChanged set while cbFaxG3.Checked was being changed.
            cbASC.Enabled = chkASC;
            cbAsynchronousHDLC.Enabled = chkAsynchronousHDLC;
            cbPPP.Enabled = chkPPP;
            cbIP.Enabled = chkIP;
            cbFaxG3.Enabled = chkFaxG3;
            cbAsyncPPP.Enabled = chkAsyncPPP;
            cbFrameRelay.Enabled = chkFrameRelay;
        }

        /// <summary>
        /// True for any non-zero masked value; for example, 0x104 &amp; 0x100 = 0x100 gives true,
        /// while 0x104 &amp; 0x200 = 0 gives false.
        /// </summary>
        private Boolean IsChecked(UInt32 val)
        {
            if (val > 0)
                return true;

            return false;
        }

        /// <summary>
        /// Reconfigures the option boxes and the link type for the newly chosen interface.
        /// </summary>
        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            IF = (traceInterface)mcbTraceIfSelection.SelectedItem;

            SetCheckButtons((UInt32)IF.ifType);
            SetcbLinkType(IF.ifDesciption);
        }



        /// <summary>
        /// On OK, checking lbFile runs lbFile_CheckedChanged, which resets the cap to All. The full
        /// path goes to TraceFile and only the segment after the last backslash is shown;
        /// "C:\logs\t.txt" shows "t.txt". Cancel changes nothing.
        /// </summary>
        private void bFileName_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
            sfd.FilterIndex = 1;
            sfd.InitialDirectory = Dime.Properties.Settings.Default.DiagnosticFile;


            if (sfd.ShowDialog() == DialogResult.OK)
            {
                lbFile.Checked = true;
                TraceFile = sfd.FileName;

                String tmp = TraceFile;
                String[] tmp_arr;
                String filename;
                char[] delimiterChars = { '\\' };

                tmp_arr = tmp.Split(delimiterChars);
                filename = tmp_arr[tmp_arr.Length - 1];

                tbFilename.Text = filename;
            }
        }

        /// <summary>
        /// These check boxes act as a radio pair: a click has already toggled the box, so the
        /// handler forces it back on and the other off, and a second click never leaves both
        /// unchecked.
        /// </summary>
        private void rbAll_CheckedChanged(object sender, EventArgs e)
        {
            rbAll.Checked = true;
            rbUpTo.Checked = false; 
            tbPcapLen.Enabled = false;
        }

        private void rbUpTo_CheckedChanged(object sender, EventArgs e)
        {
            rbUpTo.Checked = true;
            tbPcapLen.Enabled = true;
            rbAll.Checked = false;
        }

        /// <summary>
        /// Same as bFileName_Click but for pcap output; checking rbUseFile runs its handler, which
        /// enables the cap choice.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            SaveFileDialog sd = new SaveFileDialog();
            sd.Filter = "Pcap files (*.pcap)|*.pcap|All files (*.*)|*.*";
            sd.FilterIndex = 1;
            sd.InitialDirectory = Dime.Properties.Settings.Default.DiagnosticFile;

            if (sd.ShowDialog() == DialogResult.OK)
            {
                rbUseFile.Checked = true;
                PcapFile = sd.FileName;

                String tmp = PcapFile;
                String[] tmp_arr;
                String filename;
                char[] delimiterChars = { '\\' };

                tmp_arr = tmp.Split(delimiterChars);
                filename = tmp_arr[tmp_arr.Length - 1];
                lUseFilePcap.Text = filename;
            }
        }

        /// <summary>
        /// Pcap off writes nothing, so link type and Wireshark are disabled and the size cap is
        /// reset to All and locked.
        /// </summary>
        private void rbNoPcap_CheckedChanged(object sender, EventArgs e)
        {
            SetPcapDeps(PCapMode.PCapOff);
            rbAll.Enabled = false;
            rbUpTo.Enabled = false;
            tbPcapLen.Enabled = false;
            rbUpTo.Checked = false;
            rbAll.Checked = true;

        }


        /// <summary>
        /// A pipe has no size, so the cap is locked at All; Wireshark is enabled and pre-checked
        /// for this mode.
        /// </summary>
        private void rbUseNamedPipe_CheckedChanged(object sender, EventArgs e)
        {
            SetPcapDeps(PCapMode.PCapToPipe);
            cbLaunchWireshark.Checked = true;
            rbAll.Enabled = false;
            rbUpTo.Enabled = false;
            tbPcapLen.Enabled = false;
            rbUpTo.Checked = false;
            rbAll.Checked = true;
        }

        /// <summary>
        /// Enables the cap choice but keeps the length box disabled until "up to" is clicked.
        /// </summary>
        private void rbUseFile_CheckedChanged(object sender, EventArgs e)
        {
            rbAll.Enabled = true;
            rbUpTo.Enabled = true;
            tbPcapLen.Enabled = false;
            SetPcapDeps(PCapMode.PCapToFile);
        }

        /// <summary>
        /// Off disables and unchecks Wireshark and disables the link type. Pipe enables both. File
        /// and any other value enable the link type but uncheck and disable Wireshark. The
        /// unchecking matters because checkPcapSettings reads Enabled and Checked together.
        /// </summary>
        private void SetPcapDeps(PCapMode pcapType)
        {
            if (pcapType == PCapMode.PCapOff) 
            {
                cbLinkType.Enabled = false;
                cbLaunchWireshark.Enabled = false;
                cbLaunchWireshark.Checked = false;
            }
            else if (pcapType == PCapMode.PCapToPipe)
            {
                cbLinkType.Enabled = true;
                cbLaunchWireshark.Enabled = true;
            }
            else
            {
                cbLinkType.Enabled = true;
                cbLaunchWireshark.Enabled = false;
                cbLaunchWireshark.Checked = false;
            }
        }

        private void cbLinkType_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Allows key values 48 to 57 (top-row digits) and 96 to 105 (keypad digits), and always
        /// allows Backspace and the arrow keys. Once the text has two characters every other key is
        /// suppressed, so "12" followed by 3 stays "12".
        /// </summary>
        private void tbChanNum_KeyDown(object sender, KeyEventArgs e)
        {
            Boolean notNumber = false;
            if ((e.KeyValue >= 48 && e.KeyValue <= 57) ||
                (e.KeyValue >= 96 && e.KeyValue <= 105))
            {
                notNumber = false;            // this is a number!
            }
            else
            {
                notNumber = true;
            }
            if (e.KeyCode == Keys.Back || e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
            {
                e.SuppressKeyPress = false;
                return;
            }
            if (tbChanNum.Text.Length > 1)
                notNumber = true;
            e.SuppressKeyPress = notNumber; // the new value
        }

        public bool rbBchanChecked()
        {
            return rbBChan.Checked;
        }

        /// <summary>
        /// Runs on both check and uncheck, so it acts only when rbBChan becomes checked, and
        /// reconfigures the boxes as for a B channel.
        /// </summary>
        private void rbBChan_CheckedChanged(object sender, EventArgs e)
        {
            if (rbBChan.Checked)
                SetCheckButtons(CHANTYPE_BCHAN);
        }

        private void rbDChan_CheckedChanged(object sender, EventArgs e)
        {
            if (rbDChan.Checked)
                SetCheckButtons(CHANTYPE_DCHAN);

        }

        /// <summary>
        /// Checking fax clears and locks the other B-channel protocols; unchecking unlocks all
        /// five, and SetCheckButtons later applies its own enabled states over this.
        /// </summary>
        private void cbFaxG3_CheckedChanged(object sender, EventArgs e)
        {
            if (cbFaxG3.Checked)
            {
                cbASC.Checked = false;
                cbAsynchronousHDLC.Checked = false;
                cbPPP.Checked = false;
                cbAsyncPPP.Checked = false;
                cbFrameRelay.Checked = false;
                cbASC.Enabled = false;
                cbAsynchronousHDLC.Enabled = false;
                cbPPP.Enabled = false;
                cbAsyncPPP.Enabled = false;
                cbFrameRelay.Enabled = false;
            }
            else
            {
                cbASC.Enabled = true;
                cbAsynchronousHDLC.Enabled = true;
                cbPPP.Enabled = true;
                cbAsyncPPP.Enabled = true;
                cbFrameRelay.Enabled = true;
            }
        }

        /// <summary>
        /// The designer also gives this button DialogResult.Cancel; the handler sets it again and
        /// closes.
        /// </summary>
        private void btTraceAdvCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void lUseFilePcap_MouseHover(object sender, EventArgs e)
        {
            tp.SetToolTip(lUseFilePcap, PcapFile);
        }

        /// <summary>
        /// Shows the full trace path that the shortened label hides.
        /// </summary>
        private void tbFilename_MouseEnter(object sender, EventArgs e)
        {
            tp.SetToolTip(tbFilename, TraceFile);
        }

        private void lUseFilePcap_MouseEnter(object sender, EventArgs e)
        {
            tp.SetToolTip(lUseFilePcap, PcapFile);
        }

        /// <summary>
        /// With no trace file, the cap choice is reset to All and locked.
        /// </summary>
        private void rbNoTraceFile_CheckedChanged(object sender, EventArgs e)
        {
            rbAll_trace.Enabled = false;
            rbAll_trace.Checked = true;
            rbUpTo_trace.Enabled = false;
            rbUpTo_trace.Checked = false;
            tbTraceLen_trace.Enabled = false;
        }

        /// <summary>
        /// Enables the cap choice and defaults it to All; the length box stays disabled until "up
        /// to" is clicked.
        /// </summary>
        private void lbFile_CheckedChanged(object sender, EventArgs e)
        {
            rbAll_trace.Enabled = true;
            rbAll_trace.Checked = true;
            rbUpTo_trace.Enabled = true;
            tbTraceLen_trace.Enabled = false;
        }

        /// <summary>
        /// Same radio-pair handling as rbAll_CheckedChanged, but for the trace-file cap.
        /// </summary>
        private void rbAll_trace_Click(object sender, EventArgs e)
        {
            tbTraceLen_trace.Enabled = false;
            rbUpTo_trace.Checked = false;
            rbAll_trace.Checked = true;
        }

        private void rbUpTo_trace_Click(object sender, EventArgs e)
        {
            tbTraceLen_trace.Enabled = true;
            rbUpTo_trace.Checked = true;
            rbAll_trace.Checked = false;
        }

        /// <summary>
        /// Clamps the channel number to between 1 and 31: "45" becomes "31" and "0" becomes "1",
        /// and text that does not convert, such as pasted letters, is cleared. Each rewrite raises
        /// TextChanged again, and that second pass sees a value in range and makes no change.
        /// </summary>
        private void tbChanNum_TextChanged(object sender, EventArgs e)
        {
            if (tbChanNum.Text.Length != 0)
            {
                try
                {
                    if (Convert.ToInt32(tbChanNum.Text) > 31)
                        tbChanNum.Text = "31";

                    if (Convert.ToInt32(tbChanNum.Text) < 1)
                        tbChanNum.Text = "1";
                }
                catch 
                {
                    tbChanNum.Text = "";
                }
            }
        }

    }
}
