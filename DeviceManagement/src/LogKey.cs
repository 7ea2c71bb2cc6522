/*
 * Holds up to four identifying strings (id, ip, mac, serial) for a log entry; every field starts
 * as an empty string, and the constructors and static Key* factories fill only the fields they
 * name. IsEmpty reports whether nothing was set, and KeyToFile turns the fields into one text key.
 */
namespace DeviceManagement
{
    /// <summary>
    /// capsules a Key value that is used as basic information by different utilities. 
    /// can comtain one or more fields 
    /// ip|serial|mac or id 
    /// </summary>
    public class LogKey
    {
        public LogKey()
        {
        }

        public bool IsEmpty
        {
            get
            {
                // Compares with "" only, so a field set to null counts as filled and makes the key
                // not empty.
                if (Id == "" && Ip == "" && Mac == "" && Serial == "")
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Constructor creates a key that contains the IP, Mac address and Serial number.
        /// </summary>
        /// <param name="_ip">has to be given in dot format</param>
        /// <param name="_mac"></param>
        /// <param name="_serial"></param>
        public LogKey(string _ip, string _mac, string _serial)
        {
            ip = _ip;
            mac = _mac;
            serial = _serial;
        }

        /// <summary>
        /// The numeric address is cast to long, turned into dot format by LongToIP, and then passed
        /// to the string constructor, so Ip always holds text.
        /// </summary>
        public LogKey(ulong _ip, string _mac, string _serial) : this(RALSABEX.Networks.IPConversion.LongToIP((long)_ip), _mac, _serial)
        {
        }


        public static LogKey KeyID(string id)
        {
            return new LogKey { Id = id };
        }

        public static LogKey KeyIP(string ip)
        {
            return new LogKey { Ip = ip };
        }

        public static LogKey KeyMAC(string mac)
        {
            return new LogKey { Mac = mac };
        }


        public static LogKey KeyIpSerial(string _ip, string _serial)
        {
            return new LogKey { Ip = _ip, Serial = _serial };
        }

        public static LogKey KeyIpSerial(ulong _ip, string _serial)
        {
            return KeyIpSerial(RALSABEX.Networks.IPConversion.LongToIP((long)_ip), _serial);
        }

        private string id = "";
        public string Id
        {
            get { return id; }
            set { id = value; }
        }
        private string ip = "";
        public string Ip
        {
            get
            {
                return ip;
            }
            set { ip = value; }
        }
        private string mac = "";
        public string Mac
        {
            get { return mac; }
            set { mac = value; }
        }

        private string serial = "";
        public string Serial
        {
            get { return serial; }
            set { serial = value; }
        }

        public string KeyToFile
        {
            get
            {
                string erg = ip;

                // A non-empty Id wins outright and the other fields are ignored.
                if (Id != null && Id.Length > 0)
                    return Id;

                if (erg.Length > 0 && serial.Length > 0)
                    erg += "|"+serial;

                if (erg.Length > 0 && mac.Length > 0)
                    erg += "|"+mac;

                return erg;
            }
        }
    }
}
