/*
 * Declares an empty public struct with sequential layout, fixed at four bytes.
 */
using System.Runtime.InteropServices;

namespace ATL
{
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    public struct NativeHandle
    {
    }
}
