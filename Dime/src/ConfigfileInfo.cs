using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Dime
{
  internal class ConfigfileInfo
  {
    public string CompanyInfo { get; private set; }
    public string DeviceInfo { get; private set; }
    public string VersionInfo { get; private set; }
    public string CreationTimeInfo { get; private set; }
    public string Info { get; private set; }
    public string Header { get; private set; }
    public bool IsConfigFile { get; private set; }
    public bool IsEncrypted { get; private set; }
    public bool IsStateFile { get; private set; }

    public ConfigfileInfo(string fileName)
    {
      try
      {
        using (StreamReader sr = File.OpenText(fileName))
        {
          Header = string.Empty;
          CompanyInfo = string.Empty;
          DeviceInfo = string.Empty;
          Info = string.Empty;
          IsConfigFile = false;
          IsEncrypted = false;
          IsStateFile = false;

          // Peek returns -1 on an empty file. Any first character other than '#' leaves every flag
          // false and the strings empty.
          int nUnicode = sr.Peek();
          if (nUnicode > 0 && nUnicode == '#')
          {
            int line = 1;
            string s = "";
            // Setting line to -1 ends the loop; each case decides whether parsing goes on.
            while (line > 0 && (s = sr.ReadLine()) != null)
            {
              switch (line)
              {
                case 1: // Header line 1
                  Header += s;
                  if (s.Length > 2)
                  {
                    // Drops the first two characters, so "# X" gives "X". A line of two characters
                    // or fewer ends parsing.
                    CompanyInfo = s.Substring(2);
                    line++;
                  }
                  else
                  {
                    line = -1;
                  }
                  break;

                case 2: // Header line 2: device name followed by " configuration file"
                  Header += Environment.NewLine + s;
                  if (s.Length > 2)
                  {
                    int nDeviceInfo = s.IndexOf(" configuration file");
                    if (nDeviceInfo > 0 && s.Length > nDeviceInfo + 2)
                    {
                      IsConfigFile = true;
                      // For "# Foo configuration file" the marker starts at index 5, so DeviceInfo
                      // is Substring(2, 3), which is "Foo".
                      DeviceInfo = s.Substring(2, nDeviceInfo - 2);
                    }
                    line++;
                  }
                  else
                  {
                    line = -1;
                  }
                  break;

                case 3: // #  Original EPM configuration file, version EPM3.2.135 Created by user at 13:11:06 2014-04-15
                  Header += Environment.NewLine + s;
                  if (s.Length > 2)
                  {
                    int nVersionInfo = s.IndexOf(" Created by ");
                    int nCreationTimeInfo = s.IndexOf(" at ");
                    if (nVersionInfo > 0 && nCreationTimeInfo > 0)
                    {
                      // Takes the text between the two markers, and everything after " at " as the
                      // creation time; "# v Created by u at t" gives "u" and "t".
                      VersionInfo = s.Substring(nVersionInfo + " Created by ".Length, nCreationTimeInfo - (nVersionInfo + " Created by ".Length));
                      CreationTimeInfo = s.Substring(nCreationTimeInfo + " at ".Length, s.Length - (nCreationTimeInfo + " at ".Length));
                    }
                  }
                  line++;
                  break;

                case 4:
                  if (s.Length > 0)
                  { // #CFG;1;1;1;;;;;1;
                    int nConfigFile = s.IndexOf("CFG");
                    int nStateFile = s.IndexOf("{== Statefile without passwords (remove this line to make file loadable) ==}");
                    // The CFG test is checked first, so it wins when both markers appear.
                    if (nConfigFile >= 0)
                    {
                      IsConfigFile = true;
                      // For "#CFG;1;1;1;;;;;1;" the parts start "#CFG", "1", "1", so parts[2] is
                      // "1" and the file counts as encrypted.
                      string[] headerParts = s.Split(new char[] { ';' });
                      if (headerParts.Length >= 3 && headerParts[2] == "1")
                      {
                        IsEncrypted = true;
                      }
                      line = -1;
                    }
                    else if (nStateFile >= 0)
                    {
                      Header += Environment.NewLine + s;
                      IsStateFile = true;
                    }
                    else
                    {
                      line = -1;
                    }
                  }
                  else
                  {
                    Header += Environment.NewLine;
                  }
                  break;

                default:
                  line = -1;
                  break;
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex);
      }
    }
  }
}
