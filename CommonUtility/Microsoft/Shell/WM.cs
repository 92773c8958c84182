namespace Microsoft.Shell
{
    /// <summary>
    /// Window messages a MessageHandler receives.
    /// </summary>
    public enum WM
    {
        NULL = 0x0000,
        CLOSE = 0x0010,
        COPYDATA = 0x004A
    }
}
