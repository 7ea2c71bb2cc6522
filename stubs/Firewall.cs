// Stand-in for the Windows firewall (not here): keeps the list of allowed programs, one name a
// line, in the file firewall-allowed.txt under the user's local application data folder.
using System.Collections.Generic;
using System.IO;
using System.Linq;

public static class Firewall
{
    public static string ListFile
    {
        get
        {
            return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "firewall-allowed.txt");
        }
    }

    public static void FireWallApp(string name, bool add)
    {
        List<string> names = File.Exists(ListFile) ? File.ReadAllLines(ListFile).ToList() : new List<string>();
        names.Remove(name);
        if (add)
            names.Add(name);
        Directory.CreateDirectory(Path.GetDirectoryName(ListFile));
        File.WriteAllLines(ListFile, names);
    }
}
