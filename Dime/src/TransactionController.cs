/*
 * Holds the new and old data of a device and an EASP request text built from the easpwrite.xml
 * template, and creates the list of transactions that fill that template. The constructor loads
 * the template into OutStream, then registers itself as the shared controller of all transactions.
 * Each transaction then reads New, Old and ModeChange from it and writes its result back to
 * OutStream.
 */
using System;
using System.Xml;
using System.Collections.Generic;


using DeviceManagement;

namespace Dime
{
    class TransactionController
    {
        private INetworkDevice newData;
        private INetworkDevice oldData;

        /// <summary>
        /// Filled once by the constructor in a fixed order.
        /// </summary>
        private List<Transaction> tList = new List<Transaction>();
        public List<Transaction> TList
        {
            get { return tList; }
        }


        private XmlDocument xmlIn = new XmlDocument();
        private readonly string nodePath = "/document/config/";
        /// <summary>
        /// Stays empty if the template fails to load, and replacements on empty text then produce
        /// empty text as well.
        /// </summary>
        private string outstream = "";

        public enum IpModeChange
        {
            InStatic,
            FromDhcp,
            ToDhcp,
            InDhcp,
            Nothing

        };


        public TransactionController(INetworkDevice _new, INetworkDevice _old)
        {
            newData = _new;
            oldData = _old;

            try
            {
                xmlIn.Load(AppPath.PathXML + "/easpwrite.xml");
                outstream = xmlIn.OuterXml;
            }
            catch (Exception)
            {
                // The failure is only logged; construction continues with an empty OutStream.
                TalnoRex.Log.DoLog(LogSource.BASE, LogType.ERROR, "easpwrite.xml can not be load");
            }
            
            CreateTransactionList();
        }

        public INetworkDevice New
        {
            get { return newData; }
        }

        public INetworkDevice Old
        {
            get { return oldData; }
        }

        public string OutStream
        {
            get { return outstream; }
            set { outstream = value; }
        }

        /// <summary>
        /// Derived from both address modes. New Static with old DHCP gives FromDhcp, and new DHCP
        /// with old DHCP gives InDhcp. New BOOTP with old Static falls through to InStatic, as does
        /// Static with Static.
        /// </summary>
        public IpModeChange ModeChange
        {
            get
            {
                if ( New.IPAddressMode == NetworkDeviceObject.IPAddressModeEnum.Static 
                  && Old.IPAddressMode == NetworkDeviceObject.IPAddressModeEnum.DHCP )                   
                        return IpModeChange.FromDhcp;
                
                if ( New.IPAddressMode == NetworkDeviceObject.IPAddressModeEnum.DHCP 
                  && Old.IPAddressMode == NetworkDeviceObject.IPAddressModeEnum.Static ) 
                        return IpModeChange.ToDhcp;

                if (New.IPAddressMode == NetworkDeviceObject.IPAddressModeEnum.DHCP)
                    return IpModeChange.InDhcp;
                // Only BOOTP on both sides yields Nothing.
                if (New.IPAddressMode == NetworkDeviceObject.IPAddressModeEnum.BOOTP
                      && Old.IPAddressMode == NetworkDeviceObject.IPAddressModeEnum.BOOTP)
                    return IpModeChange.Nothing;
                
                return IpModeChange.InStatic; 
                
            }
        }

        private void CreateTransactionList()
        {
            // The setter is static, so every transaction shares this controller, and a controller
            // constructed later replaces it for all of them.
            TransactionEasp.Controller = this;

            tList.Add(new TransactionChgDeviceName());
            tList.Add(new TransactionChgLocation());
            tList.Add(new TransactionChgTargetPassword());

            tList.Add(new TransactionChgTargetIP());
            tList.Add(new TransactionChgSubnetMask());
            tList.Add(new TransactionChgGateway());

            tList.Add(new TransactionChgModeChange());
            tList.Add(new TransactionChgIpAddress());

            tList.Add(new TransactionSavePermanent());
        }

    }
}
