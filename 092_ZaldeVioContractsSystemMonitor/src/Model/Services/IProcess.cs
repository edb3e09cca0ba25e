/*
 * A minimal view of an operating system process, which IProcessFactory returns.
 */
namespace ZaldeVio.Contracts.SystemMonitor.Model.Services
{
    public interface IProcess
    {
        int Id { get; }
        string ProcessName { get; }
        long PrivateMemorySize64 { get; }
        /// <summary>
        /// Processor time is exposed as a long rather than a TimeSpan.
        /// </summary>
        long TotalProcessorTime { get; }
    }
}
