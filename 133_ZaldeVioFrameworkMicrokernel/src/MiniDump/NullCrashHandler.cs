namespace ZaldeVio.Framework.Microkernel.MiniDump
{
    /// <summary>
    /// No-op handler that reports success without installing anything.
    /// </summary>
    public class NullCrashHandler : ICrashHandler
    {
        public static readonly ICrashHandler Instance = new NullCrashHandler();

        public bool InstallUnhandledExceptionFilter(string outputDumpFolder)
        {
            return true;
        }
    }
}
