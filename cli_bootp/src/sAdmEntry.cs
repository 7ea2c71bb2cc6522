/*
 * Defines a public struct with no fields whose sequential layout is fixed at 76 bytes.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 76)]
public struct sAdmEntry
{
}
