/*
 * Looks up localized strings by id in one embedded resource set loaded once by the static
 * constructor; a missing id yields an empty string plus a trace message, or the id itself.
 */
using System.Resources;
using System.Reflection;
using System.Diagnostics;

namespace Translations {
    public static class StringTable {
        private static ResourceManager rm = null;

        static StringTable() {
            rm = new ResourceManager("translations.StringTable", Assembly.GetExecutingAssembly());
        }
        public static string GetString(string id) {
            if (rm != null) {
                string ret = rm.GetString(id);
                if (ret != null) {
                    return ret;
                }
            }
            Trace.WriteLine("impossibel state in stringaccesstable: " + id);
            return "";
        }

        public static string GetStringOtherwiseId(string id) {
            if (rm != null) {
                string ret = rm.GetString(id);
                if (ret != null) {
                    return ret;
                }
            }
            return id;
        }

        public static string GetStringForEnum(object value) {
            // The enum member's name is the key, so a value named Open looks up "Open".
            return GetString(value.ToString());
        }
    }
}
