/*
 * Declares a logging contract whose message is supplied through a callback that receives a format
 * handler.
 */
using System;
namespace CommonUtility.Logging
{
    public delegate string FormatMessageHandler(string format, params object[] args);

    public interface ILog
    {
        bool Log(LogLevel logLevel, IFormatProvider formatProvider, Action<FormatMessageHandler> messageFunc, Exception exception = null);
    }
}
