using SSLCrypto;
using Xunit;

namespace DimeTests
{
    public class CryptoTests
    {
        [Fact]
        public void Aes256RoundTripsAndRefusesWrongPassword()
        {
            Crypto crypto = new Crypto();
            string secret = crypto.Aes256_Enc("pass word", "<ManagedDeviceCollection>ä</ManagedDeviceCollection>");
            Assert.Equal("<ManagedDeviceCollection>ä</ManagedDeviceCollection>", crypto.Aes256_Dec("pass word", secret));
            // A wrong password or text that is not Base64 gives null, not an exception.
            Assert.Null(crypto.Aes256_Dec("pass wort", secret));
            Assert.Null(crypto.Aes256_Dec("pass word", "no base64!"));
        }

        [Fact]
        public void Base64EncodesAndDecodes()
        {
            Crypto crypto = new Crypto();
            // The expected text is plain Base64 of the ASCII input.
            Assert.Equal("cHdkPE1hbmFnZWREZXZpY2VDb2xsZWN0aW9uPg==", crypto.B64_Enc("pwd<ManagedDeviceCollection>", 0));
            Assert.Equal("pwd<ManagedDeviceCollection>", crypto.B64_Dec(crypto.B64_Enc("pwd<ManagedDeviceCollection>", 1), 0));
            Assert.Null(crypto.B64_Dec("%%%", 0));
        }
    }
}
