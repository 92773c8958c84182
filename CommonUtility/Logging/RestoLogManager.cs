using System;

namespace CommonUtility.Logging
{
    /// <summary>
    /// LogMgr
    /// </summary>
    public static class RestoLogManager
    {
        /// <summary>
        /// 获取日志对象
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static ILog GetLogger(string name)
        {
            // Each call builds a new wrapper, and nothing is cached here.
            return CommonLoggingLog.Create(name);
        }
        /// <summary>
        /// 获取日志对象
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static ILog GetLogger(Type type)
        {
            // A null type falls back to the logger name "System.Object".
            return GetLogger((type ?? typeof(object)).FullName);
        }
        /// <summary>
        /// 获取日志对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static ILog GetLogger<T>()
        {
            return GetLogger(typeof(T));
        }
    }
}
