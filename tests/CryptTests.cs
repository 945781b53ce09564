/*
 * Checks that Crypt.Decrypt returns the text Crypt.Encrypt hid, with and without key hashing, and
 * that the cipher differs from the text.
 */
using System;
using Xunit;

namespace PDC.Tests
{
    public class CryptTests
    {
        [Theory]
        [InlineData("any key", true)]
        [InlineData("RELEASE_SEED_KEY_HERE_00", false)]
        public void DecryptGivesBackWhatEncryptHid(string key, bool useHashing)
        {
            Crypt crypt = new Crypt();
            string cipher = crypt.Encrypt("PDC serial 12345", key, useHashing);

            Assert.NotEqual("PDC serial 12345", cipher);
            Assert.Equal("PDC serial 12345", crypt.Decrypt(cipher, key, useHashing));
        }

        [Fact]
        public void AnotherKeyDoesNotGiveTheTextBack()
        {
            Crypt crypt = new Crypt();
            string cipher = crypt.Encrypt("PDC serial 12345", "one key", true);
            string text;
            // A wrong key may throw CryptographicException or yield other text; both count, since
            // null never equals the text.
            try { text = crypt.Decrypt(cipher, "another key", true); }
            catch (System.Security.Cryptography.CryptographicException) { text = null; }

            Assert.NotEqual("PDC serial 12345", text);
        }
    }
}
