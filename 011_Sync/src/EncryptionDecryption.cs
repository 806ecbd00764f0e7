/*
 * Encrypts and decrypts strings with TripleDES in ECB mode with PKCS7 padding. The key is derived
 * by hashing a fixed constant with MD5. Encrypt turns UTF-8 text into a base64 string, and Decrypt
 * reverses it. Both methods return an empty string for empty input. Decrypt returns its input
 * unchanged when that input is not valid base64.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Sync
{
    class EncryptionDecryption
    {
        /// <summary>
        /// Passphrase that both methods hash with MD5. Changing it makes every value already stored
        /// undecryptable.
        /// </summary>
        private const string SecurityKey = "<SECURITY_KEY>";

        /// <summary>
        /// The input must not be null, because Length is read first.
        /// </summary>
        public static string Decrypt(string cipherstring)
        {
            if (cipherstring.Length > 0)
            {
                bool UseHashing = true;
                byte[] KeyArray;
                byte[] Results;
                try
                {
                    Results = Convert.FromBase64String(cipherstring);
                }
                catch (FormatException)
                {
                    // Handle the exception.
                    return cipherstring;
                }
                string strKey = SecurityKey;
                if (UseHashing)
                {
                    MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                    // MD5 yields 16 bytes, which TripleDES accepts as a two-part key.
                    KeyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(strKey));
                    hashmd5.Clear();
                }
                else
                    KeyArray = UTF8Encoding.UTF8.GetBytes(strKey);
                TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
                tdes.Key = KeyArray;
                // ECB mode uses no IV, so the key alone is enough to decrypt. These settings must
                // match Encrypt exactly.
                tdes.Mode = CipherMode.ECB;
                tdes.Padding = PaddingMode.PKCS7;

                ICryptoTransform cTransform = tdes.CreateDecryptor();
                // Base64 input that is not a ciphertext made with this key fails the padding
                // check. The CryptographicException is not caught here.
                byte[] resultArray = cTransform.TransformFinalBlock(Results, 0, Results.Length);
                tdes.Clear();
                return UTF8Encoding.UTF8.GetString(resultArray);
            }
            return "";
        }

        /// <summary>
        /// Encrypts the string.
        /// </summary>
        /// <param name="Toencrypt">To encrypt.</param>
        /// <returns></returns>
        public static string Encrypt(string Toencrypt)
        {
            // Empty input returns an empty string without encrypting. A null input throws on
            // Length.
            if (Toencrypt.Length > 0)
            {
                byte[] KeyArray;
                byte[] Results = UTF8Encoding.UTF8.GetBytes(Toencrypt);
                bool UseHashing = true;
                string strKey = SecurityKey;
                if (UseHashing)
                {
                    MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                    KeyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(strKey));
                    hashmd5.Clear();
                }
                else
                    KeyArray = UTF8Encoding.UTF8.GetBytes(strKey);
                TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
                tdes.Key = KeyArray;
                tdes.Mode = CipherMode.ECB;
                tdes.Padding = PaddingMode.PKCS7;

                ICryptoTransform cTransform = tdes.CreateEncryptor();
                byte[] resultArray = cTransform.TransformFinalBlock(Results, 0, Results.Length);
                tdes.Clear();
                // Base64 keeps the result as plain text, so it can be stored in configuration
                // files and fed back into Decrypt.
                return Convert.ToBase64String(resultArray, 0, resultArray.Length).ToString();
            }
            return "";
        }
    }
}
