namespace Garranix.InstallScript.Export
{
    /// <summary>
    /// Exit codes of the tools, as the setup reads them.
    /// </summary>
    public enum ExitCodes
    {
        Success = 0,
        Warning = 1,
        Unknown = 2
    }
}
