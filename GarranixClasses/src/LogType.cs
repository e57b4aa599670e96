namespace Garranix.Classes
{
    /// <summary>
    /// The kind of a log line; InstallScript passes these as integers.
    /// </summary>
    public enum LogType
    {
        Info,
        Warning,
        Error
    }
}
