/*
 * Holds what one request sent and got back: its id, the request text, the response text, an error
 * code and, for maintenance uploads, the raw reply bytes stored block by block.
 */
using System.Collections.Generic;

namespace EaspControl
{
    public class BinaryResponse
    {
        public byte[] bytes;
        public int bytecnt;
    }
    public class EaspResponseData
    {
        public string Id
        {
            get;
            set;
        }
        public string Request
        {
            get;
            set;
        }
        public string Response
        {
            get;
            set;
        }
        public EaspErrors Error
        {
            get;
            set;
        }
        public List<BinaryResponse> binaryResponse;
    }
}
