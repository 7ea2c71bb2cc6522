using System;
using System.Runtime.InteropServices;
namespace SSLCrypto
{
	public class Crypto
	{
		public unsafe string B64_Enc(string input, int linebreaks)
		{

			string retString = null;
			// Copies the text into unmanaged ANSI memory, which FreeHGlobal releases below.
			IntPtr InputPointer = Marshal.StringToHGlobalAnsi(input);
			sbyte* pInput = (sbyte*)InputPointer.ToPointer();
			sbyte* pOutput = Module1.b64_enc((byte*)pInput, (uint)input.Length, linebreaks);
			// Reads the native result up to its terminating zero byte.
			retString = new string(pOutput);
			IntPtr p2 = new IntPtr(pInput);
			Marshal.FreeHGlobal(p2);
			return retString;
		}
	}
}
