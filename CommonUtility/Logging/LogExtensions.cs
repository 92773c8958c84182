using System;

namespace CommonUtility.Logging
{
    /// <summary>
    /// Every overload ends in InternalLog. Overloads without a format provider pass null, overloads
    /// without an exception pass null, and the exception-only overloads pass a null format with an
    /// empty argument array.
    /// </summary>
    public static class LogExtensions
    {
        #region Trace
        /// <summary>
        /// Trace
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="formatProvider"></param>
        /// <param name="format"></param>
        /// <param name="exception"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static bool Trace(this ILog logger, IFormatProvider formatProvider, string format, Exception exception, params object[] args)
        {
            // The result is whatever ILog.Log returns. CommonLoggingLog returns true or throws.
            return InternalLog(logger, LogLevel.Trace, formatProvider, format, exception, args);
        }

        /// <summary>
        /// Trace
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="format"></param>
        /// <param name="exception"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static bool Trace(this ILog logger, string format, Exception exception, params object[] args)
        {
            // The null format provider is passed through unchanged to the wrapped logger.
            return Trace(logger, null, format, exception, args);
        }

        /// <summary>
        /// Trace
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="format"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static bool Trace(this ILog logger, string format, params object[] args)
        {
            // In a call such as Trace("x {0}", ex), the Exception binds to the overload that takes
            // an exception, not to args. The reason is that the conversion to Exception beats the
            // conversion to object, so {0} gets no argument.
            return Trace(logger, null, format, null, args);
        }

        /// <summary>
        /// Trace
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="formatProvider"></param>
        /// <param name="format"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static bool Trace(this ILog logger, IFormatProvider formatProvider, string format, params object[] args)
        {
            // This is the same as the full overload with no exception.
            return Trace(logger, formatProvider, format, null, args);
        }

        /// <summary>
        /// Trace
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="exception"></param>
        /// <returns></returns>
        public static bool Trace(this ILog logger, Exception exception)
        {
            // A null format and an empty argument array leave the exception as the only content.
            // Passing new object[0] keeps args from being null.
            return Trace(logger, null, null, exception, new object[0]);
        }
        #endregion

        #region Debug
        /// <summary>
        /// Debug
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="formatProvider"></param>
        /// <param name="format"></param>
        /// <param name="exception"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static bool Debug(this ILog logger, IFormatProvider formatProvider, string format, Exception exception, params object[] args)
        {
            // Debug uses the same call path as Trace, only with LogLevel.Debug.
            return InternalLog(logger, LogLevel.Debug, formatProvider, format, exception, args);
        }

        /// <summary>
        /// Debug
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="format"></param>
        /// <param name="exception"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static bool Debug(this ILog logger, string format, Exception exception, params object[] args)
        {
            // The null format provider is passed through unchanged.
            return Debug(logger, null, format, exception, args);
        }

        /// <summary>
        /// Debug
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="format"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static bool Debug(this ILog logger, string format, params object[] args)
        {
            // An Exception given as the second argument binds to the exception overload, not to
            // args, just as for Trace.
            return Debug(logger, null, format, null, args);
        }

        /// <summary>
        /// Debug
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="formatProvider"></param>
        /// <param name="format"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static bool Debug(this ILog logger, IFormatProvider formatProvider, string format, params object[] args)
        {
            // This is the same as the full overload with no exception.
            return Debug(logger, formatProvider, format, null, args);
        }

        /// <summary>
        /// Debug
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="exception"></param>
        /// <returns></returns>
        public static bool Debug(this ILog logger, Exception exception)
        {
            // The exception carries the content, and the format is null.
            return Debug(logger, null, null, exception, new object[0]);
        }
        #endregion

        #region Info
        /// <summary>
        /// Info
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="formatProvider"></param>
        /// <param name="format"></param>
        /// <param name="exception"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static bool Info(this ILog logger, IFormatProvider formatProvider, string format, Exception exception, params object[] args)
        {
            // Info uses the same call path as Trace, with LogLevel.Info.
            return InternalLog(logger, LogLevel.Info, formatProvider, format, exception, args);
        }

        /// <summary>
        /// Info
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="format"></param>
        /// <param name="exception"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static bool Info(this ILog logger, string format, Exception exception, params object[] args)
        {
            // The null format provider is passed through unchanged.
            return Info(logger, null, format, exception, args);
        }

        /// <summary>
        /// Info
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="format"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static bool Info(this ILog logger, string format, params object[] args)
        {
            // An Exception passed second binds to the exception overload, not to args.
            return Info(logger, null, format, null, args);
        }

        /// <summary>
        /// Info
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="formatProvider"></param>
        /// <param name="format"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static bool Info(this ILog logger, IFormatProvider formatProvider, string format, params object[] args)
        {
            // This is the same as the full overload with no exception.
            return Info(logger, formatProvider, format, null, args);
        }

        /// <summary>
        /// Info
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="exception"></param>
        /// <returns></returns>
        public static bool Info(this ILog logger, Exception exception)
        {
            // The exception carries the content, and the format is null.
            return Info(logger, null, null, exception, new object[0]);
        }
        #endregion

        #region Warn
        /// <summary>
        /// Warn
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="formatProvider"></param>
        /// <param name="format"></param>
        /// <param name="exception"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static bool Warn(this ILog logger, IFormatProvider formatProvider, string format, Exception exception, params object[] args)
        {
            // Warn uses the same call path as Trace, with LogLevel.Warn.
            return InternalLog(logger, LogLevel.Warn, formatProvider, format, exception, args);
        }

        /// <summary>
        /// Warn
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="format"></param>
        /// <param name="exception"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static bool Warn(this ILog logger, string format, Exception exception, params object[] args)
        {
            // The null format provider is passed through unchanged.
            return Warn(logger, null, format, exception, args);
        }

        /// <summary>
        /// Warn
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="format"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static bool Warn(this ILog logger, string format, params object[] args)
        {
            // An Exception passed second binds to the exception overload, not to args.
            return Warn(logger, null, format, null, args);
        }

        /// <summary>
        /// Warn
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="formatProvider"></param>
        /// <param name="format"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static bool Warn(this ILog logger, IFormatProvider formatProvider, string format, params object[] args)
        {
            // This is the same as the full overload with no exception.
            return Warn(logger, formatProvider, format, null, args);
        }

        /// <summary>
        /// Warn
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="exception"></param>
        /// <returns></returns>
        public static bool Warn(this ILog logger, Exception exception)
        {
            // The exception carries the content, and the format is null.
            return Warn(logger, null, null, exception, new object[0]);
        }
        #endregion

        #region Error
        /// <summary>
        /// Error
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="formatProvider"></param>
        /// <param name="format"></param>
        /// <param name="exception"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static bool Error(this ILog logger, IFormatProvider formatProvider, string format, Exception exception, params object[] args)
        {
            // Error uses the same call path as Trace, with LogLevel.Error.
            return InternalLog(logger, LogLevel.Error, formatProvider, format, exception, args);
        }

        /// <summary>
        /// Error
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="format"></param>
        /// <param name="exception"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static bool Error(this ILog logger, string format, Exception exception, params object[] args)
        {
            // The null format provider is passed through unchanged.
            return Error(logger, null, format, exception, args);
        }

        /// <summary>
        /// Error
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="format"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static bool Error(this ILog logger, string format, params object[] args)
        {
            // An Exception passed second binds to the exception overload, not to args.
            return Error(logger, null, format, null, args);
        }

        /// <summary>
        /// Error
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="formatProvider"></param>
        /// <param name="format"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static bool Error(this ILog logger, IFormatProvider formatProvider, string format, params object[] args)
        {
            // This is the same as the full overload with no exception.
            return Error(logger, formatProvider, format, null, args);
        }

        /// <summary>
        /// Error
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="exception"></param>
        /// <returns></returns>
        public static bool Error(this ILog logger, Exception exception)
        {
            // This is the overload that ObjectHelper uses. The exception carries the content, and
            // the format is null.
            return Error(logger, null, null, exception, new object[0]);
        }
        #endregion

        #region Fatal
        /// <summary>
        /// Fatal
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="formatProvider"></param>
        /// <param name="format"></param>
        /// <param name="exception"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static bool Fatal(this ILog logger, IFormatProvider formatProvider, string format, Exception exception, params object[] args)
        {
            // Fatal uses the same call path as Trace, with LogLevel.Fatal.
            return InternalLog(logger, LogLevel.Fatal, formatProvider, format, exception, args);
        }

        /// <summary>
        /// Fatal
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="format"></param>
        /// <param name="exception"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static bool Fatal(this ILog logger, string format, Exception exception, params object[] args)
        {
            // The null format provider is passed through unchanged.
            return Fatal(logger, null, format, exception, args);
        }

        /// <summary>
        /// Fatal
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="format"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static bool Fatal(this ILog logger, string format, params object[] args)
        {
            // An Exception passed second binds to the exception overload, not to args.
            return Fatal(logger, null, format, null, args);
        }

        /// <summary>
        /// Fatal
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="formatProvider"></param>
        /// <param name="format"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static bool Fatal(this ILog logger, IFormatProvider formatProvider, string format, params object[] args)
        {
            // This is the same as the full overload with no exception.
            return Fatal(logger, formatProvider, format, null, args);
        }

        /// <summary>
        /// Fatal
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="exception"></param>
        /// <returns></returns>
        public static bool Fatal(this ILog logger, Exception exception)
        {
            // The exception carries the content, and the format is null.
            return Fatal(logger, null, null, exception, new object[0]);
        }
        #endregion

        #region private function
        /// <summary>
        /// InternalLog
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="level"></param>
        /// <param name="formatProvider"></param>
        /// <param name="format"></param>
        /// <param name="exception"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private static bool InternalLog(ILog logger, LogLevel level, IFormatProvider formatProvider, string format, Exception exception, params object[] args)
        {
            // Extension methods can be called on a null receiver. This check turns that case into
            // an ArgumentNullException before the logger is used.
            if (logger == null)
                throw new ArgumentNullException("logger");


            // The lambda captures format and args and runs only when the logger invokes it, so
            // formatting happens after this method has handed off the call.
            return logger.Log(level, formatProvider, handler =>
             {
               // For the exception-only overloads, format is null here and args is empty.
               handler(format, args);
             }, exception);
        }
        #endregion
    }
}
