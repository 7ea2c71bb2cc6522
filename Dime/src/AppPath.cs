/*
 * Builds folder paths from the parent of the executable's directory: the base folder plus its xml
 * and devices subfolders.
 */
using System.IO;
using System.Windows.Forms;

namespace Dime
{
    class AppPath
    {
        /// <summary>
        /// Computed once; the trailing /.. is kept as written in every returned path.
        /// </summary>
        static readonly string path = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + @"/..";

        public static string Path
        {
            get { return path; }
        }

        public static string PathXML
        {
            get { return path + @"/xml"; }
        }

        public static string PathDeviceImages
        {
            get { return path + @"/devices"; }
        }
    }
}
