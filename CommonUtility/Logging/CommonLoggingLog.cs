/*
 * Adapts a Common.Logging logger to the program's own ILog. Create fetches a logger by key, and
 * Log maps the requested level onto the matching Common.Logging method and passes the caller's
 * message callback through to it.
 */
using System;
using Common.Logging;

namespace CommonUtility.Logging
{
  internal sealed class CommonLoggingLog : ILog
  {
    private Common.Logging.ILog InternalLogger { get; set; }

    private CommonLoggingLog(Common.Logging.ILog internalLogger)
    {
      if (internalLogger == null)
        throw new ArgumentNullException("internalLogger");

      this.InternalLogger = internalLogger;
    }

    /// <summary>
    /// Since the constructor is private, this is the only way to get an instance; the key goes
    /// unchanged to LogManager.GetLogger.
    /// </summary>
    internal static ILog Create(string key)
    {
      return new CommonLoggingLog(Common.Logging.LogManager.GetLogger(key));
    }

    public bool Log(LogLevel logLevel, IFormatProvider formatProvider, Action<FormatMessageHandler> messageFunc, Exception exception = null)
    {
      // A null callback writes nothing but still returns true.
      if (messageFunc == null)
        return true;


      // Wraps the caller's callback so that, when Common.Logging supplies its handler, the format
      // and args are forwarded to it; the message text is built only when the library invokes this
      // action.
      Action<Common.Logging.FormatMessageHandler> messageAction = handler =>
        messageFunc((format, args) => handler(format, args));

      switch (logLevel)
      {
        case LogLevel.Trace:
          this.InternalLogger.Trace(formatProvider, messageAction, exception);
          break;

        case LogLevel.Debug:
          this.InternalLogger.Debug(formatProvider, messageAction, exception);
          break;

        case LogLevel.Info:
          this.InternalLogger.Info(formatProvider, messageAction, exception);
          break;

        case LogLevel.Warn:
          this.InternalLogger.Warn(formatProvider, messageAction, exception);
          break;

        case LogLevel.Error:
          this.InternalLogger.Error(formatProvider, messageAction, exception);
          break;

        case LogLevel.Fatal:
          this.InternalLogger.Fatal(formatProvider, messageAction, exception);
          break;

        default:
          // Any value outside the six handled levels throws instead of being dropped silently.
          throw new ArgumentOutOfRangeException("logLevel", logLevel, null);
      }

      return true;
    }
  }
}
