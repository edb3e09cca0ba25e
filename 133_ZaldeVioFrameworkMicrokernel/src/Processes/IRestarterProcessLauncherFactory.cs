/*
 * Creates a new restarter process launcher.
 */
namespace ZaldeVio.Framework.Microkernel.Processes
{
    public interface IRestarterProcessLauncherFactory
    {
        IRestarterProcessLauncher CreateNew();
    }
}
