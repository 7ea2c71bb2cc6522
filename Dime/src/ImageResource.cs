/*
 * Loads icons and bitmaps by name from the executing assembly's DimeM.g resources, which the
 * static constructor opens once for the current culture. Each getter looks the name up
 * case-insensitively and wraps the entry's stream in an Icon or Bitmap, with GetIcon16 requesting
 * the 16×16 image.
 */
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Globalization;

namespace Dime
{
    static class ImageResource
    {
        static ResourceSet set;

        static ImageResource()
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            ResourceManager res = new ResourceManager("DimeM.g", asm);
            set = res.GetResourceSet(CultureInfo.CurrentCulture, true, true);
        }

        public static Icon GetIcon(string name)
        {
            // The cast throws if the entry is not stream data.
            UnmanagedMemoryStream ums = (UnmanagedMemoryStream)set.GetObject(name, true);
            return new Icon(ums);
        }

        public static Icon GetIcon16(string name)
        {
            UnmanagedMemoryStream ums = (UnmanagedMemoryStream)set.GetObject(name, true);
            return new Icon(ums, new Size(16, 16));
        }

        public static Bitmap GetBitmap(string name)
        {
            UnmanagedMemoryStream ums = (UnmanagedMemoryStream)set.GetObject(name, true);
            return new Bitmap(ums);
        }
    } // class ImageResource
}
