/*
 * Converts a string to and from Base64 text with Triple DES in ECB mode and PKCS7 padding, the two
 * methods mirroring each other step for step. The key is either the MD5 hash of the key string's
 * UTF-8 bytes or those bytes unchanged, so Decrypt only recovers the text given the same key and
 * useHashing flag that Encrypt used.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace PDC
{
    public class Crypt
    {
        public string Encrypt(string toEncrypt, string key, bool useHashing)
        {
            byte[] keyArray;
            byte[] toEncryptArray = System.Text.Encoding.UTF8.GetBytes(toEncrypt);

            // MD5 always yields 16 bytes, a valid two-key Triple DES key whatever the key string's
            // length; unhashed, the key's UTF-8 bytes must themselves be 16 or 24 long or setting
            // Key throws.
            if (useHashing)
            {
                MD5CryptoServiceProvider hashMD5 = new MD5CryptoServiceProvider();
                keyArray = hashMD5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(key));
                hashMD5.Clear();
            }
            else
                keyArray = System.Text.Encoding.UTF8.GetBytes(key);

            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = keyArray;
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = tdes.CreateEncryptor();
            // PKCS7 pads to the next 8-byte block, adding a full block when already aligned: 10
            // input bytes become 16, which Base64 renders as 24 characters.
            byte[] resultArray =
              cTransform.TransformFinalBlock(toEncryptArray, 0,
              toEncryptArray.Length);
            tdes.Clear();
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        public string Decrypt(string cipherString, string key, bool useHashing)
        {
            byte[] keyArray;
            byte[] toDecryptArray = Convert.FromBase64String(cipherString);

            if (useHashing)
            {
                MD5CryptoServiceProvider hashMD5 = new MD5CryptoServiceProvider();
                keyArray = hashMD5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(key));
                hashMD5.Clear();
            }
            else
                keyArray = System.Text.Encoding.UTF8.GetBytes(key);

            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = keyArray;
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = tdes.CreateDecryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0,
                                 toDecryptArray.Length);
            tdes.Clear();
            return System.Text.Encoding.UTF8.GetString(resultArray);
        }
    }
}
