using System;
using System.Net;
using System.Globalization;

namespace RALSABEX.Networks
{
    /// <summary>
    ///	Converts between an IP string representation and a long representation.
    /// </summary>
    public class IPConversion
    {
        /// <summary>
        /// Converts a IP address to a long
        /// </summary>
        /// <param name="ipAddress">The IP address to convert</param>
        /// <returns>The long representation of the IP address</returns>
        public static long IPToLong(string ipAddress)
        {
            IPAddress ip;
            if (IPAddress.TryParse(CleanString(ipAddress), out ip))
                return ((long)ip.GetAddressBytes()[0] <<24) |
                    (((long)ip.GetAddressBytes()[1] << 16) & uint.MaxValue) | 
                    (((long)ip.GetAddressBytes()[2] << 8) & uint.MaxValue) |
                    (((long)ip.GetAddressBytes()[3]) & uint.MaxValue);
            else
                return 0;
        }
        
        /// <summary>
        /// Converts a IP address to a long
        /// </summary>
        /// <param name="ip">The IP address to convert</param>
        /// <returns>The long representation of the IP address</returns>
        public static long IPToLong(IPAddress ip)
        {
            return ((long)ip.GetAddressBytes()[0] <<24) |
                   (((long)ip.GetAddressBytes()[1] << 16) & uint.MaxValue) | 
                   (((long)ip.GetAddressBytes()[2] << 8) & uint.MaxValue) |
                   (((long)ip.GetAddressBytes()[3]) & uint.MaxValue);
        }
		
        /// <summary>
        /// Converts a long to an IP address
        /// </summary>
        /// <param name="ipAddress">The long to convert</param>
        /// <returns>The IP address as a string</returns>
        public static string LongToIP(long ipAddress)
        {
            IPAddress ip;
            if (IPAddress.TryParse(ipAddress.ToString(), out ip))
                try{
                    long newip=IPAddress.HostToNetworkOrder(ipAddress);
                    // HostToNetworkOrder reverses all eight bytes of the long, so the four address
                    // bytes end up in the high half; shifting right by 32 brings them back down in
                    // network order for the IPAddress constructor.
                    newip=newip>>32;
                    newip = newip & uint.MaxValue;
                    IPAddress newIP = new IPAddress(newip);
                    return newIP.ToString();
                }
                catch(Exception ex)
                {
                    // On failure the exception message is returned in place of an address, so
                    // callers cannot tell it from a result by type.
                    return ex.Message;
                }
            else
                return String.Empty;
        }
        
        /// <summary>
        /// Converts a MAC string separated by - to a byte array.
        /// </summary>
        /// <param name="Value">A string acting like a MAC address.</param>
        /// <returns>An array of byte.</returns>
        public static byte[] MACToByteArray(string Value)
        {
            string[] MAC = Value.Split('-');
            int i = MAC.Length;
            byte[] MACAddress = new byte[i];
            for (int j = 0; j < i; j++)
            {
                MACAddress[j] = Convert.ToByte(MAC[j], 16);
            }
            return MACAddress;
        }
        
        /// <summary>
        /// Converts a MAC string separated by any seperator (:,-, or .) to a byte array.
        /// </summary>
        /// <param name="mac">A string acting like a MAC address.</param>
        /// <returns>An array of byte.</returns>
        public static byte[] GetMacArray(string mac) 
        {
            if (string.IsNullOrEmpty(mac))
                throw new ArgumentNullException("mac");

            byte[] arrMac = new byte[6];
            try
            {
                string[] arrM=mac.Split(new[] { ':','-' });    //Normal format with : seperator

                // Six parts only after splitting on both ':' and '-', so mixed separators still
                // pass as long as there are six groups.
                if (arrM.Length != 6)   //Cisco device with . seperator
                {
                    arrM = mac.Split('.');
                    if (arrM.Length == 3)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            arrMac[i * 2] = byte.Parse(arrM[i].Substring(0, 2), NumberStyles.HexNumber);
                            arrMac[i * 2 + 1] = byte.Parse(arrM[i].Substring(2, 2), NumberStyles.HexNumber);
                        }
                    }
                    else
                    {
                        // No separators: exactly the first twelve characters are read as six hex
                        // pairs; a shorter string throws and is reported as a format error.
                        for (int i = 0; i < 12; i += 2)
                            arrMac[i / 2] = byte.Parse(mac.Substring(i, 2), NumberStyles.HexNumber);
                    }
                }
                else
                {
                    for (int i = 0; i < 6; i++)
                        arrMac[i] = byte.Parse(arrM[i], NumberStyles.HexNumber);
                }
            }
            catch
            {
                // Every parse or length failure is turned into one ArgumentException naming the
                // input.
                throw new ArgumentException("Argument doesn't have the correct format: " + mac, "mac");
            }

            return arrMac;
        }

        /// <summary>
        /// Spaces are removed and null becomes empty, so padded input still parses.
        /// </summary>
        protected static string CleanString(string parameter)
        {
            return (parameter ?? String.Empty).Replace(" ", "");
        }
    }
}
