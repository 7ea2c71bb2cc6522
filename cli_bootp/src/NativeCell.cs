/*
 * Defines an internal struct with no fields whose sequential layout reserves exactly four bytes.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 4)]
struct NativeCell
{
}
