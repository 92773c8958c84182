/*
 * Extension methods that are the inverse of the byte-array extensions: decode Base64 text, or
 * encode a string as UTF-8 bytes. When the input is null, or for Base64 malformed, the error is
 * logged and null is returned.
 */
using System;
using CommonUtility.Logging;

namespace EvdeLor.BAL.Extension
{
    public static class StringExtension
    {
        private static readonly ILog Log = CommonUtility.Logging.RestoLogManager.GetLogger(typeof(StringExtension));

        public static byte[] FromBase64String(this string sBase64)
        {
            byte[] bBytes = null;
            try
            {
                // Text of the wrong length or with invalid characters, e.g. "abc", raises
                // FormatException. The catch turns that into null, so callers must check the
                // result.
                bBytes = Convert.FromBase64String(sBase64);
            }
            catch (Exception e)
            {
                bBytes = null;

                Log.Error(e);
            }
            return bBytes;
        }
        public static byte[] FromUtf8String(this string sUtf8)
        {
            byte[] bBytes = null;
            try
            {
                bBytes = System.Text.Encoding.UTF8.GetBytes(sUtf8);
            }
            catch (Exception e)
            {
                bBytes = null;
                Log.Error(e);
            }
            return bBytes;
        }
    }
}
