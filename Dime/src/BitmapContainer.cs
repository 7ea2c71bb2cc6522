/*
 * Loads the warning and error icons once, when the class is first used, and hands the same shared
 * Bitmap instances to every caller through read-only static properties.
 */
using System.Drawing;

namespace Dime
{
    class BitmapContainer
    {
        private static Bitmap waringBitmap = ImageResource.GetBitmap("Images/Warning.png");
        private static Bitmap errorBitmap = ImageResource.GetBitmap("Images/Error.png");
        
        public static Bitmap WarningBitmap
        {
            get
            {
                return BitmapContainer.waringBitmap;
            }
        }

        public static Bitmap ErrorBitmap
        {
            get
            {
                return BitmapContainer.errorBitmap;
            }
        }
    }
}
