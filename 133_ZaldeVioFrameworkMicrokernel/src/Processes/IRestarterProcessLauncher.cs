/*
 * Launches the restarter process through a single parameterless call.
 */
namespace ZaldeVio.Framework.Microkernel.Processes
{
    public interface IRestarterProcessLauncher
    {
        void Launch();
    }
}
