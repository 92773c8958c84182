/*
 * Extension methods that turn a byte array into text, either Base64 or decoded UTF-8. Any
 * exception, such as the ArgumentNullException for a null array, is logged and an empty string is
 * returned instead.
 */
using System;
using CommonUtility.Logging;

namespace EvdeLor.BAL.Extension
{
    public static class ByteArrayExtension
    {
        private static readonly ILog Log = RestoLogManager.GetLogger(typeof(ByteArrayExtension));

        public static string ToBase64String(this byte[] oByteArray)
        {
            string sStr = string.Empty;
            try
            {
                sStr = Convert.ToBase64String(oByteArray);
            }
            catch (Exception e)
            {
                sStr = string.Empty;
                Log.Error(e);
            }
            return sStr;
        }
        public static string ToUtf8String(this byte[] oByteArray)
        {
            string sStr = string.Empty;
            try
            {
                // The default UTF8 encoding replaces invalid byte sequences with U+FFFD rather
                // than throwing, so in practice the catch covers a null array.
                sStr = System.Text.Encoding.UTF8.GetString(oByteArray);
            }
            catch (Exception e)
            {
                sStr = string.Empty;
                Log.Error(e);
            }
            return sStr;
        }
    }
}
