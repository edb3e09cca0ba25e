/*
 * A restartable process whose id may be absent, hence the nullable int.
 */
namespace ZaldeVio.Framework.Microkernel.Processes
{
    public interface IResettableProcess
    {
        int? ProcessId { get; }
        void Restart();
    }
}
