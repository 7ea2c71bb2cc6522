/*
 * Direction and result codes for NDC message operations; every value is explicit.
 */
namespace BelvaFen
{
    public enum NdcMsgType
    {
        Write = 1,
        Read = 0,
        TimeoutError = 9,
        SendError = 8,
        ReceiveError = 7,
        NotSupportedMode = 6,
        FileOpenError = 5,
        InvailidSocked = 4,
        ReceiveSuccess = 3,
        SendSuccess = 2,
    }
}
