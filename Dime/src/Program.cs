/*
 * Entry point: sets the logger's company and product names, then scans every argument. "-v" sets
 * log verbosity, "-i" and "-r" add or remove the application from the firewall, and "-?" prints
 * usage. Any of the last three makes Main return after the scan without starting the GUI;
 * otherwise visual styles are enabled and DimeApplication runs with the same arguments.
 */
using System;
using System.Windows.Forms;
using DeviceManagement;
using System.Security.Principal;

namespace Dime
{
    static class Program
    {
        /// <summary>
        /// Parses the trimmed text after the two-character prefix, so "-v3" gives 3, while "-v",
        /// "-vx" or an out-of-range number give 0.
        /// </summary>
        static int PrepareTalnoRexLogLevel(string arg)
        {
            var str = arg.Substring(2);
            if (str.Length > 0)
            {
                str = str.Trim();
                var nLogLevel = 0;
                bool bConvert = Int32.TryParse(str, out nLogLevel);
                if (!bConvert)
                {
                    return 0;
                }

                return nLogLevel;
            }

            return 0;
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        /// 
        [STAThread]
        static void Main(string[] args)
        {
            TalnoRex.Log.SetCompanyAndProduct(System.Windows.Forms.Application.CompanyName, System.Windows.Forms.Application.ProductName);

            bool NeedExit = false;
            foreach (string arg in args)
            {
                if (arg.StartsWith("-v"))
                {
                    var nLogLevel = PrepareTalnoRexLogLevel(arg);
                    TalnoRex.Log.SetLogLevel(nLogLevel);
                }
                else if (arg.StartsWith("-i"))
                {
                    Firewall.FireWallApp(System.Windows.Forms.Application.ProductName, true);
                    NeedExit = true;
                }
                else if (arg.StartsWith("-r"))
                {
                    Firewall.FireWallApp(System.Windows.Forms.Application.ProductName, false);
                    NeedExit = true;
                }
                else if (arg.StartsWith("-?"))
                {
                    Console.WriteLine("usage:\r\n -vnn set logger verbosity\r\n -i add application to firewall\r\n -r remove application from firewall");
                    NeedExit = true;
                }
            }

            // All arguments are handled first, so "-v2 -i" still sets the log level before
            // exiting.
            if (NeedExit)
            {
                return;
            }

            Application.EnableVisualStyles();

            DimeApplication dimeApplication = new DimeApplication();
            dimeApplication.Run(args);
        }
    }
}
