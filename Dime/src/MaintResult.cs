/*
 * Reduces a maintenance response into a State and an Info text. Binary chunks are decoded as ASCII
 * and joined, otherwise the plain response is used. init then treats text containing "<?xml" as
 * XML and picks out the first state and diagOutput tags by string search. Any other text is read
 * as a bootloader reply, which is Ok when it mentions "configuration file" and Error otherwise.
 */
using System;
using System.Text;
namespace Dime
{
    internal class MaintResult
    {
        /// <summary>
        /// Starts as Unknown, the enum's zero value. It stays Unknown when an XML reply has no
        /// usable state tag.
        /// </summary>
        public MaintResult.MaintState State { get; private set; }
        public string Info { get; private set; }
        public MaintResult(EaspControl.EaspResponseData resData)
        {
            Encoding enc = Encoding.ASCII;
            String resp = string.Empty;
            // Binary chunks take precedence over the text response whenever at least one is
            // present.
            if (resData.binaryResponse != null && resData.binaryResponse.Count > 0)
            {
                int i = 0;
                while (i < resData.binaryResponse.Count)
                {
                    // Chunks are decoded one at a time in list order and appended. ASCII decoding
                    // turns bytes above 127 into '?'.
                    resp += enc.GetString(resData.binaryResponse[i++].bytes);
                }
            }
            else
            {
                resp = resData.Response;
            }
            init(resp);
        }

        public MaintResult(string res)
        {
            init(res);
        }


        // <MaintResponse> 
        //	<state>PROGRESS</state>
        //	<diagOutput><![CDATA[Identifying R200. Backup running configuration to redundant RAM.
        //unable to mark startup-config as modified
        //Identification successful. 
        //Please reset in order to finalize the process.
        //
        //]]>	</diagOutput>
        //</MaintResponse>
        //^M
        public void init(string MaintResponse)
        {
            // Any "<?xml" anywhere in the text selects XML parsing, not just one at the start.
            if (MaintResponse.IndexOf("<?xml") >= 0)
            {
                int i = MaintResponse.IndexOf("<state>");
                int j = MaintResponse.IndexOf("</state>");
                System.Diagnostics.Trace.WriteLine(MaintResponse);

                if (i >= 0 && j >= 0)
                {
                    // Moves i past the opening tag. In "<state>OK</state>" i is now at "O", j - i
                    // is 2, and the substring is "OK".
                    i += "<state>".Length;
                    // An empty state element leaves State unchanged.
                    if (j - i > 0)
                    {
                        string state = MaintResponse.Substring(i, j - i);
                        // An exact, case-sensitive match, so "ok" or " OK" maps to Unknown.
                        switch (state)
                        {
                            case "PROGRESS":
                                State = MaintState.Progress;
                                break;
                            case "OK":
                                State = MaintState.Ok;
                                break;
                            case "ERROR":
                                State = MaintState.Error;
                                break;
                            case "OK_CFGDELETE":
                                State = MaintState.Ok_Cfgdelete;
                                break;
                            default:
                                State = MaintState.Unknown;
                                break;
                        }
                    }
                }
                // Info stays null for XML replies without a non-empty diagOutput element.
                int k = MaintResponse.IndexOf("<diagOutput>");
                int l = MaintResponse.IndexOf("</diagOutput>");
                if (k >= 0 && l >= 0)
                {
                    k += "<diagOutput>".Length;
                    if (l - k > 0)
                    {
                        this.Info = MaintResponse.Substring(k, l - k);

                        // The CDATA markers are searched across the whole response, not only
                        // inside diagOutput. When both are found, Info becomes the text between
                        // the first "<![CDATA[" and the first "]]>", which drops the wrapper and
                        // the trailing whitespace before the closing tag.
                        int m = MaintResponse.IndexOf("<![CDATA[");
                        int n = MaintResponse.IndexOf("]]>");
                        if (m >= 0 && n >= 0)
                        {
                            m += "<![CDATA[".Length;
                            Info = MaintResponse.Substring(m, n - m);
                        }
                    }
                }
            }
            else
            {
                //bootloader mentions "configuration file"
                int i = MaintResponse.IndexOf("configuration file");
                // Text that starts with "configuration file" counts too.
                if (i >= 0)
                {
                    Info = MaintResponse;
                    State = MaintState.Ok;
                }
                else
                {
                    // Info holds the full reply text in both branches.
                    Info = MaintResponse;
                    State = MaintState.Error;
                }
            }
        }

        /// <summary>
        /// The order matters: Unknown comes first, so a new instance starts with it.
        /// </summary>
        public enum MaintState
        { 
            Unknown,
            Progress,
            Ok,
            Error,
            Ok_Cfgdelete
        }
    }
}
