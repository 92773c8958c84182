namespace CommonUtility.Logging
{
    /// <summary>
    /// Severity of a log entry, from the most detailed to the most serious.
    /// </summary>
    public enum LogLevel
    {
        Trace,
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }
}
