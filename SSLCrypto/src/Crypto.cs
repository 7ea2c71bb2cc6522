using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
namespace SSLCrypto
{
	public class Crypto
	{
		public unsafe string B64_Enc(string input, int linebreaks)
		{

			// Copies the text into unmanaged ANSI memory, which FreeHGlobal releases below.
			IntPtr InputPointer = Marshal.StringToHGlobalAnsi(input);
			sbyte* pOutput = Base64Native.b64_enc((byte*)InputPointer.ToPointer(), (uint)input.Length, linebreaks);
			// Reads the native result up to its terminating zero byte.
			string retString = new string(pOutput);
			Marshal.FreeHGlobal(InputPointer);
			return retString;
		}

		// Decodes base64 text into the ANSI string it holds; null when the text is no base64.
		public string B64_Dec(string data, int linebreaks)
		{
			try
			{
				return Encoding.Default.GetString(Convert.FromBase64String(data));
			}
			catch (FormatException)
			{
				return null;
			}
		}

		// AES-256-CBC with a key from the password (PBKDF2, random salt) and an HMAC-SHA256 over
		// salt, IV and cipher text, all in base64, so that a wrong password is refused.
		public string Aes256_Enc(string pwd, string plain)
		{
			byte[] salt = new byte[16];
			using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
				rng.GetBytes(salt);
			using (Aes aes = Aes.Create())
			{
				byte[] macKey;
				aes.Key = DeriveKeys(pwd, salt, out macKey);
				aes.GenerateIV();
				byte[] input = Encoding.UTF8.GetBytes(plain);
				byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(input, 0, input.Length);
				byte[] body = new byte[salt.Length + aes.IV.Length + cipher.Length];
				salt.CopyTo(body, 0);
				aes.IV.CopyTo(body, salt.Length);
				cipher.CopyTo(body, salt.Length + aes.IV.Length);
				byte[] mac = new HMACSHA256(macKey).ComputeHash(body);
				byte[] all = new byte[body.Length + mac.Length];
				body.CopyTo(all, 0);
				mac.CopyTo(all, body.Length);
				return Convert.ToBase64String(all);
			}
		}

		// Returns the plain text, or null for a wrong password or damaged data.
		public string Aes256_Dec(string pwd, string data)
		{
			try
			{
				byte[] all = Convert.FromBase64String(data.Trim());
				if (all.Length < 16 + 16 + 16 + 32)
					return null;
				byte[] salt = new byte[16];
				Array.Copy(all, salt, 16);
				byte[] macKey;
				byte[] key = DeriveKeys(pwd, salt, out macKey);
				byte[] mac = new HMACSHA256(macKey).ComputeHash(all, 0, all.Length - 32);
				for (int i = 0; i < 32; i++)
					if (mac[i] != all[all.Length - 32 + i])
						return null;
				using (Aes aes = Aes.Create())
				{
					aes.Key = key;
					byte[] iv = new byte[16];
					Array.Copy(all, 16, iv, 0, 16);
					aes.IV = iv;
					byte[] plain = aes.CreateDecryptor().TransformFinalBlock(all, 32, all.Length - 32 - 32);
					return Encoding.UTF8.GetString(plain);
				}
			}
			catch (FormatException)
			{
				return null;
			}
			catch (CryptographicException)
			{
				return null;
			}
		}

		private static byte[] DeriveKeys(string pwd, byte[] salt, out byte[] macKey)
		{
			using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(pwd ?? "", salt, 10000))
			{
				byte[] key = kdf.GetBytes(32);
				macKey = kdf.GetBytes(32);
				return key;
			}
		}
	}
}
