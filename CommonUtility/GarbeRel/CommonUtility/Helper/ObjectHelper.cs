/*
 * Turns objects into bytes and back with BinaryFormatter, converts strings to and from byte arrays
 * in several text encodings and Base64, and caps a list count for sizing drop-down lists. The two
 * serialization methods share the static Log: any exception is logged and the method returns null
 * instead of throwing. The encoding methods create a new encoder on each call and hold no state,
 * and they let their exceptions reach the caller. Bytes from one encoding method should be decoded
 * with its matching method, because each encoding lays out characters differently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using CommonUtility.Logging;

namespace GarbeRel.CommonUtility.Helper
{
    /// <summary>
    /// 对象工具类
    /// </summary>
    public class ObjectHelper
    {
        /// <summary>
        /// Logger
        /// </summary>
        private static readonly ILog Log = RestoLogManager.GetLogger<ObjectHelper>();

        #region 复制对象
        /// <summary>
        /// Object to byte[]
        /// </summary>
        /// <param name="pObject"></param>
        /// <returns></returns>
        public static byte[] ObjectToBytes(Object pObject)
        {
            MemoryStream rMemorystream = null;

            try
            {
                rMemorystream = new MemoryStream();
                IFormatter rFormatter = new BinaryFormatter();
                // BinaryFormatter writes the whole object graph, so every type reachable from
                // pObject must be marked serializable; if one is not, a SerializationException is
                // caught below.
                rFormatter.Serialize(rMemorystream, pObject);
                // ToArray copies only the bytes actually written, not the stream's larger internal
                // buffer.
                return rMemorystream.ToArray();
            }
            catch (Exception ex)
            {
                // Logging takes the place of throwing, so control falls through to the null return
                // below.
                Log.Error(ex);
            }
            finally
            {
                // The finally block runs on both the success path and the failure path, after the
                // return value has been produced.
                GC.Collect();
            }

            // This line is reached only when serialization threw, so a null return means failure.
            return null;
        }

        /// <summary>
        /// byte[] to Object
        /// </summary>
        /// <param name="pBytes"></param>
        /// <returns></returns>
        public static Object BytesToObject(byte[] pBytes)
        {
            MemoryStream rMemorystream = null;

            try
            {
                // A null pBytes makes the MemoryStream constructor throw ArgumentNullException,
                // which is caught below and turned into a null return.
                rMemorystream = new MemoryStream(pBytes);
                IFormatter rFormatter = new BinaryFormatter();
                // The result is typed as Object, so the caller has to cast it back to the type
                // that was serialized.
                return rFormatter.Deserialize(rMemorystream);
            }
            catch (Exception ex)
            {
                // Bad or truncated bytes end up here, and the method then returns null.
                Log.Error(ex);
            }
            finally
            {
                GC.Collect();
            }

            return null;

        }
        #endregion

        #region 编码工具

        #region Unicode编码
        /// <summary>
        /// StringToUnicodeByteArray
        /// </summary>
        /// <param name="pXmlString"></param>
        /// <returns></returns>
        public static byte[] StringToUnicodeByteArray(string pXmlString)
        {
            // This is little-endian UTF-16 with no byte-order mark, at two bytes per character, so
            // "AB" gives 4 bytes; a null string throws ArgumentNullException.
            return new UnicodeEncoding(false, false).GetBytes(pXmlString);
        }
        /// <summary>
        /// UnicodeByteArrayToString
        /// </summary>
        /// <param name="pByteArray"></param>
        /// <returns></returns>
        public static string UnicodeByteArrayToString(byte[] pByteArray)
        {
            // Bytes must use the same little-endian order; invalid input is replaced with U+FFFD
            // rather than throwing.
            return new UnicodeEncoding(false, false).GetString(pByteArray);
        }
        #endregion


        #region UTF-8编码
        /// <summary>
        /// StringToUTF8ByteArray
        /// </summary>
        /// <param name="pXmlString"></param>
        /// <returns></returns>
        public static byte[] StringToUTF8ByteArray(string pXmlString)
        {
            // UTF-8 with no byte-order mark: ASCII characters take one byte and "é" takes two; a
            // null string throws.
            return new UTF8Encoding(false, false).GetBytes(pXmlString);
        }
        /// <summary>
        /// UTF8ByteArrayToString
        /// </summary>
        /// <param name="pByteArray"></param>
        /// <returns></returns>
        public static string UTF8ByteArrayToString(byte[] pByteArray)
        {
            // Malformed UTF-8 sequences decode to U+FFFD because the throw-on-invalid flag is
            // false.
            return new UTF8Encoding(false, false).GetString(pByteArray);
        }
        #endregion

        #region UTF-7编码
        /// <summary>
        /// StringToUTF7ByteArray
        /// </summary>
        /// <param name="pXmlString"></param>
        /// <returns></returns>
        public static byte[] StringToUTF7ByteArray(string pXmlString)
        {
            // UTF-7 keeps plain ASCII as it is and writes other characters as '+'-prefixed
            // modified Base64 runs.
            return new UTF7Encoding().GetBytes(pXmlString);
        }
        /// <summary>
        /// UTF7ByteArrayToString
        /// </summary>
        /// <param name="pByteArray"></param>
        /// <returns></returns>
        public static string UTF7ByteArrayToString(byte[] pByteArray)
        {
            return new UTF7Encoding().GetString(pByteArray);
        }
        #endregion

        #region UTF-32编码
        /// <summary>
        /// StringToUTF32ByteArray
        /// </summary>
        /// <param name="pXmlString"></param>
        /// <returns></returns>
        public static byte[] StringToUTF32ByteArray(string pXmlString)
        {
            // The default UTF32Encoding is little-endian at four bytes per code point, so "AB"
            // gives 8 bytes.
            return new UTF32Encoding().GetBytes(pXmlString);
        }
        /// <summary>
        /// UTF32ByteArrayToString
        /// </summary>
        /// <param name="pByteArray"></param>
        /// <returns></returns>
        public static string UTF32ByteArrayToString(byte[] pByteArray)
        {
            return new UTF32Encoding().GetString(pByteArray);
        }
        #endregion

        #region ASCII编码
        /// <summary>
        /// StringToASCIIByteArray
        /// </summary>
        /// <param name="pXmlString"></param>
        /// <returns></returns>
        public static byte[] StringToASCIIByteArray(string pXmlString)
        {
            // Characters above 0x7F cannot be represented and become '?'.
            return new ASCIIEncoding().GetBytes(pXmlString);
        }
        /// <summary>
        /// ASCIIByteArrayToString
        /// </summary>
        /// <param name="pByteArray"></param>
        /// <returns></returns>
        public static string ASCIIByteArrayToString(byte[] pByteArray)
        {
            // Bytes above 0x7F decode to '?', so non-ASCII data is lost.
            return new ASCIIEncoding().GetString(pByteArray);
        }
        #endregion

        #region Base64编码
        /// <summary>
        /// StringToBase64ByteArray
        /// </summary>
        /// <param name="pString"></param>
        /// <returns></returns>
        public static byte[] StringToBase64ByteArray(string pString)
        {
            // This decodes Base64 text into raw bytes and is the inverse of
            // Base64ByteArrayToString; text that is not valid Base64 throws FormatException.
            return Convert.FromBase64String(pString);
        }
        /// <summary>
        /// Base64ByteArrayToString
        /// </summary>
        /// <param name="pByteArray"></param>
        /// <returns></returns>
        public static string Base64ByteArrayToString(byte[] pByteArray)
        {
            // Every 3 input bytes become 4 characters, padded with '='; for example {0x41, 0x42}
            // becomes "QUI=".
            return Convert.ToBase64String(pByteArray);
        }
        #endregion

        #endregion

        #region 获取下拉列表框的长度，规定最大长度为8
        /// <summary>
        /// 获取下拉列表框的长度，规定最大长度为8
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="pList"></param>
        /// <returns></returns>
        public static int GetDropDownListLength<T>(List<T> pList)
        {
            // A null list counts as length 0.
            if (pList != null)
            {
                // The result is capped at 8: a list of 12 items gives 8 and a list of 5 gives 5.
                if (pList.Count > 8)
                {
                    return 8;
                }

                return pList.Count;
            }

            return 0;
        }
        #endregion
    }
}
