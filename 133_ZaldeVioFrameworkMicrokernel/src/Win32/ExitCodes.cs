namespace ZaldeVio.Framework.Microkernel.Win32
{
    /// <summary>
    /// Process exit codes returned by <see cref="ZaldeVioMicrokernel.Run"/>. The hosts return 2 on
    /// a crash.
    /// </summary>
    public static class ExitCodes
    {
        public const int Success = 0;
        public const int Error = 1;
    }
}
