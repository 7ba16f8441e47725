/*
 * Provides string helpers: a random 16-character string from a cryptographic generator, an MD5 hex
 * digest, and DES encryption and decryption working on Base64 text. The two DES methods share a
 * key string and an initialization vector held in static fields. Both DES methods return their
 * input unchanged when anything throws, so the result alone does not show whether conversion
 * happened.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace Qualero.LineGene
{
    public class EncryptionHelper
    {
        #region 生产系统密钥
        public string GetRandomString()
        {
            string result = "";
            byte[] buffer = new byte[4];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                for (int i = 0; i < 16; i++)
                {
                    rng.GetBytes(buffer);
                    // Each character is 93 plus a random 32-bit value modulo 161, giving code
                    // points 93 through 253. For example, a draw of 200 gives 93 + 39 = 132.
                    // Sixteen rounds build the string by concatenation.
                    char ch = (char)(93 + BitConverter.ToUInt32(buffer, 0) % 161);
                    result += ch;
                }
            }
            return result;
        }
        #endregion

        #region MD5加密
        // Hash an input string and return the hash as
        // a 32 character hexadecimal string.
        public string Md5Encrypt(string input)
        {
            // Create a new instance of the MD5CryptoServiceProvider object.
            MD5 md5Hasher = MD5.Create();

            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hasher.ComputeHash(System.Text.Encoding.UTF8.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                // The "x2" format turns each of the 16 hash bytes into two lowercase hex digits,
                // giving 32 characters.
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }
        #endregion

        #region DES加密
        private static byte[] DESIV = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };
        // 加密字符串
        private static string DESKey = "CHANGEME";

        public string EncryptDES(string encryptString)
        {
            try { 
                // The key bytes come from the first 8 characters of the key string, matching the
                // 8-byte DES key size. A shorter string makes Substring throw, and the input is
                // returned.
                byte[] rgbKey = Encoding.UTF8.GetBytes(DESKey.Substring (0,8));
                byte[] rgbIV = DESIV;
                byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
                DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
                MemoryStream mStream = new MemoryStream();
                CryptoStream cStream = new CryptoStream(mStream,
                    dCSP.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
                cStream.Write(inputByteArray, 0, inputByteArray.Length);
                // FlushFinalBlock writes the last padded block into the memory stream; the output
                // is read only after this call.
                cStream.FlushFinalBlock();
                return Convert.ToBase64String(mStream.ToArray());
            }
            catch
            { 
                return encryptString; 
            }
        }
        #endregion

        #region DES解密
        // DES解密
        public string DecryptDES(string decryptString)
        {
            try
            {
                byte[] rgbKey = Encoding.UTF8.GetBytes(EncryptionHelper.DESKey);
                byte[] rgbIV = DESIV;
                // Input that is not valid Base64 throws here, and the catch returns the input
                // unchanged.
                byte[] inputByteArray = Convert.FromBase64String(decryptString);
                DESCryptoServiceProvider DCSP = new DESCryptoServiceProvider();
                MemoryStream mStream = new MemoryStream();
                CryptoStream cStream = new CryptoStream(mStream,
                    DCSP.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
                cStream.Write(inputByteArray, 0, inputByteArray.Length);
                cStream.FlushFinalBlock();
                return Encoding.UTF8.GetString(mStream.ToArray());
            }
            catch
            {
                return decryptString;
            }
        }
        #endregion

    }
}
