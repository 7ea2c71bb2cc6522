/*
 * Each transaction fills one placeholder of the shared EASP request text. DoExecute reads a value,
 * mostly from the controller's new data, and returns OutStream with every "repl:" plus the
 * placeholder name replaced; execute stores that result back into OutStream. Running transactions
 * one after another therefore fills the template step by step. The name, location and password
 * transactions insert a whole SetObjectAttr element, or nothing when the value is empty. The save
 * transaction inserts a GetObject element only when permanent saving is requested.
 */
using System;
using System.Security;

using DeviceManagement;


namespace Dime
{
    class TransactionEasp : Transaction
    {
        /// <summary>
        /// Shared by every subclass instance; it must be set, as CreateTransactionList does, before
        /// execute runs.
        /// </summary>
        protected static TransactionController controller;

        public static TransactionController Controller
        {
            set { controller = value; }
        }

        public void execute()
        {
            controller.OutStream = DoExecute();
        }

        /// <summary>
        /// The base version returns empty text, which execute would store as the whole OutStream.
        /// </summary>
        public virtual String DoExecute()
        {
            return "";
        }

        protected String PrepareTextNode(String name, String value)
        {
            // Replaces every occurrence in the current OutStream, so replacements made by earlier
            // transactions are kept.
            return controller.OutStream.Replace("repl:" + name, value);
        }
    }


    class TransactionChgDeviceName : TransactionEasp
    {
        public override string DoExecute()
        {
            if (controller.New.DeviceName == "")
                return PrepareTextNode("NewDeviceName", "");
            else
                return PrepareTextNode("NewDeviceName", "<easp:SetObjectAttr name='system' attr='sysName' value=\"'" + SecurityElement.Escape(controller.New.DeviceName) + "'\"/>");
        }
    }

    class TransactionChgLocation : TransactionEasp
    {
        public override string DoExecute()
        {
            if (controller.New.Location == "")
                return PrepareTextNode("NewLocation", "");
            else
                return PrepareTextNode("NewLocation", "<easp:SetObjectAttr name='system' attr='sysLocation' value=\"'" + SecurityElement.Escape(controller.New.Location) + "'\"/>");
        }
    }

    class TransactionChgTargetPassword : TransactionEasp
    {
        public override string DoExecute()
        {
            if (controller.New.TargetPassword == "")
                return PrepareTextNode("NewTargetPassword", "");
            else
                return PrepareTextNode("NewTargetPassword", "<easp:SetObjectAttr name='sec' attr='biboAdmAdminCommunity' value=\"'" + SecurityElement.Escape(controller.New.TargetPassword) + "'\"/>");
        }
    }

    class TransactionChgGateway : TransactionEasp
    {
        public override string DoExecute()
        {
            return PrepareTextNode("Gateway", controller.New.Gateway);
        }
    }

    class TransactionChgSubnetMask : TransactionEasp
    {
        public override string DoExecute()
        {
            return PrepareTextNode("SubnetMask", controller.New.SubnetMask);
        }
    }

    class TransactionChgTargetIP : TransactionEasp
    {
        public override string DoExecute()
        {
            return PrepareTextNode("TargetIP", controller.New.TargetIP);
        }
    }

    class TransactionChgModeChange : TransactionEasp
    {
        public override string DoExecute()
        {
            // Inserts the enum name, such as FromDhcp, rather than a number.
            return PrepareTextNode("ModeChange", controller.ModeChange.ToString());
        }
    }

    class TransactionChgIpAddress : TransactionEasp
    {
        public override string DoExecute()
        {
            return PrepareTextNode("IpAddress", controller.New.IPAddress);
        }
    }

    class TransactionSavePermanent : TransactionEasp
    {
        public override string DoExecute()
        {
            // When set, the placeholder becomes a GetObject command on biboAdmConfigTable;
            // otherwise it is removed.
            if (controller.New.AddData.SaveConfigPermanently)
                return PrepareTextNode("SaveConfigPermanently", "<easp:GetObject cid=\"biboAdmConfigTable\" name=\"cmd\" key=\"/\" init=\"biboAdmConfigPath:boot,biboAdmConfigCmd:1\"/>");
            else
                return PrepareTextNode("SaveConfigPermanently", "");
        }
    }
}
