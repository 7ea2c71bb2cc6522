using System;
using System.Runtime.InteropServices;

// The native helper of this assembly that Crypto.B64_Enc calls, written on the BCL.
internal static class Base64Native
{
	// Encodes length bytes at input as base64 (with line breaks when linebreaks is not 0) into a
	// zero-terminated ANSI string in unmanaged memory.
	internal unsafe static sbyte* b64_enc(byte* input, uint length, int linebreaks)
	{
		byte[] data = new byte[length];
		Marshal.Copy((IntPtr)input, data, 0, (int)length);
		string text = Convert.ToBase64String(data, linebreaks != 0 ? Base64FormattingOptions.InsertLineBreaks : Base64FormattingOptions.None);
		return (sbyte*)Marshal.StringToHGlobalAnsi(text).ToPointer();
	}
}
