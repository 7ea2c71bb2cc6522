/*
 * Maps device names to a firmware file extension and a common file extension, and answers lookups
 * in both directions. Init fills one list from a group-spec XML file, or from a built-in table
 * when no file can be loaded. ReadInXML chooses between an external copy in the common application
 * data folder and a local copy under ../xml, preferring the local one only when its version is
 * higher. UpdateGroupspecFile accepts new XML content, saves it over the external copy when its
 * version is newer, and reruns Init. Every lookup scans the same list in order.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System;
using Utilities;

namespace Dime
{
    public class FwrFile
    {
        // class FwrFileExt contains information about a file extension and the corresponding
        // fwr device
        private class FwrFileExt
        {
            public string Device { get; private set; }
            public string BlupExt { get; private set; }
            public string FileExt { get; private set; }

            /// <summary>
            /// Holds the device name, the firmware extension and the common extension, each
            /// read-only after construction.
            /// </summary>
            public FwrFileExt(string device, string blupext, string fileext)
            {
                Device = device;
                BlupExt = blupext;
                FileExt = fileext;
            }
        }

        // name of the group-spec.xml file
        private const String GroupspecFileName = "group-spec.xml";
        /// <summary>
        /// Set only from an external file's root version attribute or from an accepted update,
        /// otherwise it keeps this default.
        /// </summary>
        private string GroupSpecVersion = "0.0.0.0";

        // get the group-spec version
        public string GetVersion()
        {
            return GroupSpecVersion;
        }

        // Location inside the common application data folder
        private string GroupspecFilePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + Path.DirectorySeparatorChar + Application.ProductName + Path.DirectorySeparatorChar;

        // List of all fwr file extensions
        private List<FwrFileExt> lDeviceFileExts;

        // The constructor
        public FwrFile()
        {
            // The list has to exist before Init runs, because Init clears it first. The result of
            // Init is not used here.
            lDeviceFileExts = new List<FwrFileExt>();
            Init();
        }

        // Initialization of the list of file extensions
        public bool Init()
        {
            // Init can run again after an update, and clearing stops the entries from being added
            // twice.
            lDeviceFileExts.Clear();

            // First try to read the information from XML-file
            if (!ReadInXML())
            {
                // If that wasn't possible read the static defaults
                InitStaticDefaults();
                // False tells the caller the built-in table is in use. ReadInXML returns false
                // only before adding any entry, so the two sources never mix.
                return false;
            }

            return true;
        }


        // Initialization of the static default data
        private void InitStaticDefaults()
        {
            // Each row gives a device name, its firmware extension and its common extension. Many
            // devices share a common extension, and two rows share the same firmware extension.
            lDeviceFileExts.Add(new FwrFileExt("TR200aw", ".sn1", ".sey"));
            lDeviceFileExts.Add(new FwrFileExt("TR200bw", ".sn2", ".sey"));
            lDeviceFileExts.Add(new FwrFileExt("R230a", ".sx7", ".rey"));
            lDeviceFileExts.Add(new FwrFileExt("R230aw", ".sx9", ".rey"));
            lDeviceFileExts.Add(new FwrFileExt("R230b", ".sxc", ".rey"));
            lDeviceFileExts.Add(new FwrFileExt("R232b", ".sxc", ".rey"));
            lDeviceFileExts.Add(new FwrFileExt("R232aw", ".sx5", ".rey"));
            lDeviceFileExts.Add(new FwrFileExt("R232bw", ".sx6", ".rey"));
            lDeviceFileExts.Add(new FwrFileExt("R1200", ".r1c", ".rny"));
            lDeviceFileExts.Add(new FwrFileExt("R1200w", ".r1d", ".rny"));
            lDeviceFileExts.Add(new FwrFileExt("R1200wu", ".r1e", ".rny"));
            lDeviceFileExts.Add(new FwrFileExt("R3000", ".r3d", ".rny"));
            lDeviceFileExts.Add(new FwrFileExt("R3000w", ".r3f", ".rny"));
            lDeviceFileExts.Add(new FwrFileExt("R3400", ".r3b", ".rny"));
            lDeviceFileExts.Add(new FwrFileExt("R3800", ".r3c", ".rny"));
            lDeviceFileExts.Add(new FwrFileExt("R4100", ".r4a", ".rny"));
            lDeviceFileExts.Add(new FwrFileExt("R4300", ".r4b", ".rny"));
            lDeviceFileExts.Add(new FwrFileExt("VPN250", ".v6a", ".x8a"));
            lDeviceFileExts.Add(new FwrFileExt("VPN1000", ".v7a", ".x8a"));
            lDeviceFileExts.Add(new FwrFileExt("X8500", ".x8a", ".x8a"));
            lDeviceFileExts.Add(new FwrFileExt("R1202", ".rn1", ".rna"));
            lDeviceFileExts.Add(new FwrFileExt("R3002", ".rn2", ".rna"));
            lDeviceFileExts.Add(new FwrFileExt("R4402", ".rn3", ".rna"));
            lDeviceFileExts.Add(new FwrFileExt("RT1202", ".rn4", ".rna"));
            lDeviceFileExts.Add(new FwrFileExt("RT3002", ".rn5", ".rna"));
            lDeviceFileExts.Add(new FwrFileExt("RT4402", ".rn6", ".rna"));
            lDeviceFileExts.Add(new FwrFileExt("R3502", ".rn7", ".rna"));
            lDeviceFileExts.Add(new FwrFileExt("R3802", ".rn8", ".rna"));
            lDeviceFileExts.Add(new FwrFileExt("RT4202", ".rna", ".rna"));
            lDeviceFileExts.Add(new FwrFileExt("W1002", ".w1p", ".wny"));
            lDeviceFileExts.Add(new FwrFileExt("W2002", ".w2p", ".wny"));
            lDeviceFileExts.Add(new FwrFileExt("W1002n", ".w1n", ".wny"));
            lDeviceFileExts.Add(new FwrFileExt("WI1040", ".w1i", ".wny"));
            lDeviceFileExts.Add(new FwrFileExt("WI2040", ".w2i", ".wny"));
            lDeviceFileExts.Add(new FwrFileExt("WI3040", ".w3i", ".wny"));
            lDeviceFileExts.Add(new FwrFileExt("WI1065", ".w4i", ".wny"));
            lDeviceFileExts.Add(new FwrFileExt("WI2065", ".w5i", ".wny"));
            lDeviceFileExts.Add(new FwrFileExt("WI3065", ".w6i", ".wny"));
            lDeviceFileExts.Add(new FwrFileExt("Hybird 300", ".tm3", ".ped"));
            lDeviceFileExts.Add(new FwrFileExt("Hybird 600", ".tm6", ".ped"));

        }

        // get fwr file extension for corresponding device, used by SrcTbLastPage.cs
        public string GetFwrExt(string Device)
        {
            // Linear scan where the first match in list order wins. The comparison is exact and
            // case-sensitive, and an unknown device gives String.Empty.
            foreach (FwrFileExt fwr in lDeviceFileExts)
            {
                if (fwr.Device == Device)
                {
                    return fwr.BlupExt;
                }
            }
            return String.Empty;
        }

        // get common file extension for corresponding device
        public string GetCommonFileExt(string Device)
        {
            // Same scan as GetFwrExt, but returns the common extension of the first entry whose
            // device matches exactly.
            foreach (FwrFileExt fwr in lDeviceFileExts)
            {
                if (fwr.Device == Device)
                {
                    return fwr.FileExt;
                }
            }
            return String.Empty;
        }

        // get device for corresponding file extension, used by FusFrm.cs
        public string GetDevice(string Filename)
        {
            // Path.GetExtension keeps the dot and takes only the last part, so "fw.v2.abc" gives
            // ".abc". When several entries share that extension, the earliest one's device is
            // returned. A differently cased extension finds nothing.
            string BlupExt = Path.GetExtension(Filename);
            foreach (FwrFileExt fwr in lDeviceFileExts)
            {
                if (fwr.BlupExt == BlupExt)
                {
                    return fwr.Device;
                }
            }
            return String.Empty;
        }


        // Checks device & file
        public bool IsMatchingDevice(string Device, string FileName)
        {
            // Either extension counts. The loop goes on past entries whose extension matches but
            // whose device does not, so a shared extension still finds the right device.
            string FileExt = Path.GetExtension(FileName);
            foreach (FwrFileExt fwr in lDeviceFileExts)
            {
                if (fwr.BlupExt == FileExt || fwr.FileExt == FileExt)
                    if (fwr.Device == Device)
                        return true;
            }
            return false;
        }

        // Checks whether the file has a known fwr or common file extension
        public bool IsFwrFile(string Filename)
        {
            // True for a firmware or a common extension of any device. The device itself is not
            // checked.
            string FileExt = Path.GetExtension(Filename);
            foreach (FwrFileExt fwr in lDeviceFileExts)
            {
                if (fwr.BlupExt == FileExt)
                    return true;
                if (fwr.FileExt == FileExt)
                    return true;
            }
            return false;
        }

        // Read in XML-File
        private bool ReadInXML()
        {
            // Becomes true when the external copy fails to load, which leaves the local copy as
            // the only source.
            bool useStaticDefColl = false;
            XmlDocument externColl = new XmlDocument();
            XmlDocument staticColl = new XmlDocument();

            // Built from the common application data folder, the product name and
            // "group-spec.xml".
            string externGroupspecFile = GroupspecFilePath + GroupspecFileName;

            // A relative path, resolved against the process's current directory.
            string localGroupspecFile = "../xml/group-spec.xml";

            // try to load from the working dir extern
            try
            {
                externColl.Load(externGroupspecFile);
            }
            catch (Exception)
            {
                // force to take the static collection
                useStaticDefColl = true;
            }

            // try to load from the working dir local
            try
            {
                // Without the local file the external copy is used alone; without both the
                // method fails.
                staticColl.Load(localGroupspecFile);
            }
            catch (Exception)
            {
                // With both files unreadable nothing has been added, and Init falls back to the
                // built-in table.
                if (useStaticDefColl)
                {
                    return false;
                }
            }

            // check which collection should be taken
            if (useStaticDefColl)
            {
                // Only the local copy loaded, so it is processed without any version comparison.
                externColl = staticColl;
            }
            else
            {
                // get the version for extern collection
                XmlNode xn = externColl.DocumentElement;
                try
                {
                    GroupSpecVersion = xn.Attributes["version"].Value;
                }
                catch (Exception)
                {
                    GroupSpecVersion = "0.0.0.0";
                }

                // get the version for static collection
                xn = staticColl.DocumentElement;
                string staticCollVersion = "0.0.0.0";
                try
                {
                    staticCollVersion = xn.Attributes["version"].Value;
                }
                catch (Exception)
                {
                }

                Version externGroupspecVersion = new Version(GroupSpecVersion);
                Version staticGroupspecVersion = new Version(staticCollVersion);

                // Only a strictly newer local copy wins, and an equal version keeps the external
                // one. Saving the local copy over the external path means the next load finds it
                // there directly.
                if (staticGroupspecVersion > externGroupspecVersion)
                {
                    // save the static collection to the application data folder
                    staticColl.Save(GroupspecFilePath + GroupspecFileName);
                    externColl = staticColl;
                }

            }

            // process selected collection
            XmlNodeList nodes = externColl.SelectNodes("/groups/group/product/box");

            // Only box elements under /groups/group/product are read, and an empty result still
            // leads to a true return.
            foreach (XmlNode n in nodes)
            {
                try
                {
                    // A box missing sysdesc or blupExt throws. The empty catch skips just that
                    // entry, and the rest still load.
                    string device = n.Attributes["sysdesc"].Value;
                    string blupext = n.Attributes["blupExt"].Value;
                    string fileext = string.Empty;

                    // search for the file extension
                    if (n.ParentNode != null)
                    {
                        // The common extension comes from the enclosing product's name attribute
                        // and is lowercased, so "Abc" becomes ".abc". blupExt is taken verbatim,
                        // so its case decides the case-sensitive lookups.
                        fileext = "." + n.ParentNode.Attributes["name"].Value;
                        fileext = fileext.ToLower();
                    }

                    lDeviceFileExts.Add(new FwrFileExt(device, blupext, fileext));
                }
                catch (Exception)
                {
                }
            }

            // Returns true even when no box was found. The list then stays empty, and every lookup
            // returns String.Empty or false.
            return true;
        }

        public void UpdateGroupspecFile(string content)
        {
            string newVersion;
            XmlDocument newGroupspecFile = new XmlDocument();
            try
            {
                // Content that is not well-formed XML is ignored, leaving the file and the list
                // unchanged.
                newGroupspecFile.LoadXml(content);
            }
            catch (Exception)
            {
                return;
            }

            // get the version for new group-spec file
            XmlNode xn = newGroupspecFile.DocumentElement;
            try
            {
                // Without a root version attribute the update is dropped silently.
                newVersion = xn.Attributes["version"].Value;
            }
            catch (Exception)
            {
                return;
            }

            Version OldVersion = new Version(GroupSpecVersion);
            Version newGroupspecVersion;
            // Unlike the constructor above, TryParse rejects an unparsable version without
            // throwing.
            if (!Version.TryParse(newVersion, out newGroupspecVersion))
            {
                return;
            }


            if (newGroupspecVersion > OldVersion)
            {
                global::DeviceManagement.TalnoRex.Log.DoLog(
                                    global::DeviceManagement.LogSource.FwrFile,
                                    global::DeviceManagement.LogType.Trace,
                                    "Updating Device Info file from " + GroupSpecVersion + " to " + newVersion);
                
                // save new Groupspec file to the application data folder only for now. 
                // Data inside program directory will be updated with next software upgrade
                GroupSpecVersion = newVersion;
                // Overwrites the external copy, which Init loads next. If the local copy has a
                // still higher version, Init prefers that one and saves it over this file.
                newGroupspecFile.Save(GroupspecFilePath + GroupspecFileName);
                // Rebuilds the list at once, so lookups use the new table without a restart.
                Init();
            }
        }
    }
}
