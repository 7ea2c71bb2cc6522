namespace Dime.Properties
{
    /// <summary>
    /// The program's user settings.
    /// </summary>
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the one shared instance so its values can be read and written from
        /// more than one thread.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// The firmware and TFTP folders default to folders in the user's documents.
        /// </summary>
        protected override void OnSettingsLoaded(object sender, global::System.Configuration.SettingsLoadedEventArgs e)
        {
            // The base call raises the SettingsLoaded event before the empty folders below are
            // filled in.
            base.OnSettingsLoaded(sender, e);
            // For example, a Personal folder of <docs> gives <docs>\<ProductName>\Firmware and
            // <docs>\<ProductName>\Tftp.
            string documents = global::System.IO.Path.Combine(global::System.Environment.GetFolderPath(global::System.Environment.SpecialFolder.Personal), global::System.Windows.Forms.Application.ProductName);
            // The default value is "", so this fills in a folder that was never set or was
            // cleared, on every load.
            if (FirmwareFileDirectory == "")
                FirmwareFileDirectory = global::System.IO.Path.Combine(documents, "Firmware");
            if (TftpDirectory == "")
                TftpDirectory = global::System.IO.Path.Combine(documents, "Tftp");
        }

        /// <summary>
        /// Every setting is set to its value before saving: Mono writes an empty value for one not
        /// set in this run.
        /// </summary>
        public override void Save()
        {
            // Reading returns the loaded or default value, so the write leaves every value
            // unchanged and only marks it as set.
            foreach (global::System.Configuration.SettingsProperty property in Properties)
                this[property.Name] = this[property.Name];
            // Saving must come after the loop, or the properties not yet marked would be written
            // empty.
            base.Save();
        }

        /// <summary>
        /// User scope makes each setting per user and writable at run time; application-scoped
        /// settings would be read-only here.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string TftpDirectory
        {
            get { return (string)this["TftpDirectory"]; }
            set { this["TftpDirectory"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string FirmwareFileDirectory
        {
            get { return (string)this["FirmwareFileDirectory"]; }
            set { this["FirmwareFileDirectory"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string LastFileAction
        {
            get { return (string)this["LastFileAction"]; }
            set { this["LastFileAction"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string LastSaveFileName
        {
            get { return (string)this["LastSaveFileName"]; }
            set { this["LastSaveFileName"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string LastLoadFileName
        {
            get { return (string)this["LastLoadFileName"]; }
            set { this["LastLoadFileName"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string DiagnosticFile
        {
            get { return (string)this["DiagnosticFile"]; }
            set { this["DiagnosticFile"] = value; }
        }

        /// <summary>
        /// The default is an XML-serialized StringCollection holding two entries, "xterm -e telnet"
        /// and "xterm -e ssh".
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <string>xterm -e telnet</string>\r\n  <string>xterm -e ssh</string>\r\n</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection TelnetApplicationsList
        {
            get { return (global::System.Collections.Specialized.StringCollection)this["TelnetApplicationsList"]; }
            set { this["TelnetApplicationsList"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("0")]
        public int TelnetAppDefault
        {
            get { return (int)this["TelnetAppDefault"]; }
            set { this["TelnetAppDefault"] = value; }
        }

        /// <summary>
        /// Time in milliseconds that a confirming discovery waits for answers.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("5000")]
        public int DiscoverTimeout
        {
            // The default of 5000 is five seconds.
            get { return (int)this["DiscoverTimeout"]; }
            set { this["DiscoverTimeout"] = value; }
        }
    
        /// <summary>
        /// Where discovery requests and multicast IP sets are sent.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("127.0.0.1")]
        public string DiscoveryAddress
        {
            // The default is loopback, so discovery reaches only this host until the address is
            // changed.
            get { return (string)this["DiscoveryAddress"]; }
            set { this["DiscoveryAddress"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("7171")]
        public int DiscoveryPort
        {
            get { return (int)this["DiscoveryPort"]; }
            set { this["DiscoveryPort"] = value; }
        }
    
        /// <summary>
        /// The UDP port of the TFTP server.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("69")]
        public int TftpPort
        {
            // 69 is the standard TFTP port; on Unix-like systems, binding a port below 1024
            // usually needs elevated rights.
            get { return (int)this["TftpPort"]; }
            set { this["TftpPort"] = value; }
        }
    
        /// <summary>
        /// The UDP port of the BOOTP server.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("67")]
        public int BootpPort
        {
            // 67 is the standard BOOTP/DHCP server port and is likewise privileged.
            get { return (int)this["BootpPort"]; }
            set { this["BootpPort"] = value; }
        }
    
        /// <summary>
        /// The program a trace's pcap file or pipe is opened with when the trace dialog asks for
        /// Wireshark.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("wireshark")]
        public string WiresharkProgram
        {
            get { return (string)this["WiresharkProgram"]; }
            set { this["WiresharkProgram"] = value; }
        }
    }
}
