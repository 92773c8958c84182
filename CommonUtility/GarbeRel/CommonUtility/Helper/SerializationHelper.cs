/*
 * Converts objects and lists to and from XML text with XmlSerializer, keyed on the declared
 * generic type. The string-based methods wrap a StringWriter or StringReader and hand it to the
 * TextWriter or TextReader overloads, which build the serializer and do the work. The list methods
 * reroute through the single-object methods with List<T> as the type. The string wrappers log a
 * caught SerializationException and return null or default(T), while null arguments throw
 * ArgumentNullException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;


namespace GarbeRel.CommonUtility.Helper
{
    /// <summary>
    ///     序列化帮助类
    /// </summary>
    public static class SerializationHelper
    {
        /// <summary>
        /// Shared by the string-based wrappers to record a caught SerializationException before
        /// they return a fallback value.
        /// </summary>
        private static readonly global::Common.Logging.ILog Log = global::Common.Logging.LogManager.GetLogger(typeof(SerializationHelper));

        #region "[XmlSerializer]"

        #region  序列化对象

        /// <summary>
        /// 把List<>序列化为Xml
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="pObjects"></param>
        /// <returns></returns>
        public static string SerializeObjectsByXmlSerializer<T>(List<T> pObjects)
        {
            // A null list throws ArgumentNullException in the called method, and an empty list
            // still yields an XML document with an empty root element.
            return SerializeObjectByXmlSerializer<List<T>>(pObjects);
        }


        /// <summary>
        /// 把指定的xml字符串转为List<>类型
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="pXmlString"></param>
        /// <returns></returns>
        public static List<T> DeserializeObjectsByXmlSerializer<T>(string pXmlString)
        {
            return DeserializeObjectByXmlSerializer<List<T>>(pXmlString);
        }

        public static string SerializeObjectByXmlSerializer<T>(T pObject)
        {
            if (pObject == null)
            {
                throw new ArgumentNullException("pObject");
            }

            try
            {
                using (StringWriter writer = new StringWriter())
                {
                    SerializeObjectByXmlSerializer<T>(writer, pObject);
                    return writer.ToString();
                }
            }
            catch (SerializationException e)
            {
                Log.Error(e);
            }
            // Reached only when a SerializationException was caught; any other exception thrown
            // during serialization propagates to the caller.
            return null;
        }

        public static void SerializeObjectByXmlSerializer<T>(this TextWriter writer, T pObject)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            if (pObject == null)
            {
                throw new ArgumentNullException("pObject");
            }
            // Built from typeof(T) rather than pObject's runtime type, so the root element and
            // serialized members follow the declared type.
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            serializer.Serialize(writer, pObject);
        }
        #endregion

        #region 反序列化对象

        /// <summary>
        /// 从xml字符串中反序列化对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="pXmlString"></param>
        /// <returns></returns>
        public static T DeserializeObjectByXmlSerializer<T>(this string pXmlString)
        {
            if (pXmlString == null)
            {
                throw new ArgumentNullException("pXmlString");
            }

            try
            {
                using (StringReader reader = new StringReader(pXmlString))
                {
                    // A StringReader cannot bind to the string overload, so this call resolves to
                    // the TextReader overload.
                    return DeserializeObjectByXmlSerializer<T>(reader);
                }
            }
            catch (SerializationException e)
            {
                Log.Error(e);
            }
            // default(T) is null for reference types and zero-valued for value types, so callers
            // cannot tell a failure from a deserialized default.
            return default(T);
        }

        public static T DeserializeObjectByXmlSerializer<T>(TextReader reader, Encoding encoding = null)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            return (T)serializer.Deserialize(reader);
        }
        #endregion

        #endregion
    }


}
