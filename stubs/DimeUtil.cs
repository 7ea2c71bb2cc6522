// Stand-in for the maker's image reader RALSABEXDimeUtil (not to be had): it reads no image
// data, so every file is listed as a plain file.
namespace RALSABEXDimeUtil
{
    public class Managed_Util
    {
        public string GetImageFileData(string fileName)
        {
            return "";
        }
    }
}
