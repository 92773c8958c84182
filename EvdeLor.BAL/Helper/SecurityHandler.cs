/*
 * Encrypts and decrypts strings with TripleDES. The key text is UTF-8 encoded and hashed with MD5,
 * the data is processed in ECB mode with PKCS7 padding, and the ciphertext travels as Base64. Any
 * failure yields null. Encrypt and Decrypt wrap the private Crypt. ComputeHash and CheckHash build
 * an encrypted, tagged token on top of them and later verify it by decrypting it and comparing the
 * part before the separator.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using EvdeLor.BAL.Extension;

namespace EvdeLor.BAL.Helper
{
    public class SecurityHandler
    {
        public SecurityHandler()
        {
        }
        ~SecurityHandler()
        {
            this.Dispose();
        }
        public void Dispose()
        {
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            System.GC.SuppressFinalize(this);

        }
        enum CryptMode
        {
            Decrypt,
            Encrypt
        }
        /// <summary>
        /// Returns a string typed as object, or null. A null input throws on ToString inside the
        /// try and ends as null. Non-Base64 input to Decrypt also ends as null, because
        /// FromBase64String returns null and reading its Length throws.
        /// </summary>
        private static object Crypt(CryptMode eCryptMode, object oObject, string sSecurityKey)
        {
            object oResult;
            oResult = null;
            byte[] oEncrypted = null;
            int iDataLength = 0;
            byte[] oDataToCrypt;
            byte[] oKey;
            byte[] oKeyData;
            MD5CryptoServiceProvider oMD5CryptoServiceProvider = null;
            string sEncrypted;
            TripleDESCryptoServiceProvider oCryptoServiceProvider = null;
            oResult = null;
            oMD5CryptoServiceProvider = new MD5CryptoServiceProvider();
            oCryptoServiceProvider = new TripleDESCryptoServiceProvider();
            try
            {
                sEncrypted = oObject.ToString();
                oKeyData = Encoding.UTF8.GetBytes(sSecurityKey);
                // MD5 always yields 16 bytes, a length TripleDES accepts, so key text of any
                // length becomes a key of valid size.
                oKey = oMD5CryptoServiceProvider.ComputeHash(oKeyData);
                oCryptoServiceProvider.Key = oKey;
                // ECB uses no IV, so the same text and key always give the same ciphertext, and
                // decrypting needs only the key.
                oCryptoServiceProvider.Mode = CipherMode.ECB;
                oCryptoServiceProvider.Padding = PaddingMode.PKCS7;
                switch (eCryptMode)
                {
                    case CryptMode.Decrypt:
                        oEncrypted = sEncrypted.FromBase64String();
                        iDataLength = oEncrypted.Length;
                        // A wrong key usually makes PKCS7 unpadding fail with
                        // CryptographicException, which the catch turns into null.
                        oResult = oCryptoServiceProvider.CreateDecryptor().TransformFinalBlock(oEncrypted, 0, iDataLength).ToUtf8String();
                        break;
                    case CryptMode.Encrypt:
                        oDataToCrypt = sEncrypted.FromUtf8String();
                        iDataLength = oDataToCrypt.Length;
                        oResult = oCryptoServiceProvider.CreateEncryptor().TransformFinalBlock(oDataToCrypt, 0, iDataLength).ToBase64String();
                        break;
                    default:
                        oResult = null;
                        break;
                }
            }
            catch (Exception e)
            {
                oResult = null;
                e.Message.ToString();
            }
            finally
            {
                oMD5CryptoServiceProvider.Clear();
                oCryptoServiceProvider.Clear();
            }
            return oResult;
        }
        public static object Decrypt(object oEncryptedObject, string sSecurityKey)
        {
            object oResult;
            oResult = null;
            try
            {
                oResult = SecurityHandler.Crypt(SecurityHandler.CryptMode.Decrypt, oEncryptedObject, sSecurityKey);
            }
            catch (Exception e)
            {
                e.Message.ToString();
                oResult = null;
            }
            return oResult;
        }
        public static object Encrypt(object oDecryptedObject, string sSecurityKey)
        {
            object oResult;
            oResult = null;
            try
            {
                oResult = SecurityHandler.Crypt(SecurityHandler.CryptMode.Encrypt, oDecryptedObject, sSecurityKey);
            }
            catch (Exception e)
            {
                e.Message.ToString();
                oResult = null;
            }
            return oResult;
        }
        public static string ComputeHash(string oOriginalString, string key)
        {
            // The text gets a suffix that starts with the "|||" separator before it is encrypted
            // under a fixed key. For example, "abc" becomes "abc|||this is my custom text".
            var ecString = Encrypt(oOriginalString + "|||this is my custom text", "<HASH_KEY>");
            return ecString.ToString();
        }
        public static bool CheckHash(string hashString, string settingString)
        {
            // Convert.ToString maps a null decryption to an empty string, and that case returns
            // false.
            var dcString = Convert.ToString(Decrypt(hashString, "<HASH_KEY>"));
            if (string.IsNullOrEmpty(dcString)) return false;
            // Only the text before the first "|||" is kept and compared ordinally with
            // settingString. For example, "abc|||this is my custom text" yields "abc", which
            // matches "abc" but not "ABC".
            int separatorIndex = dcString.IndexOf("|||");
            if (separatorIndex < 0) return false;
            dcString = dcString.Substring(0, separatorIndex);
            if (dcString == settingString) return true;
            return false;
        }
    }
}
