/*
 * Wraps starting a process from a path and arguments, and looking one up by id.
 */
using System.Diagnostics;

namespace ZaldeVio.Plugin.Np6Integrator.ServerCentricServices
{
    public interface IProcessWrapper
    {
        #region Methods

        Process Start(string path, string args);

        Process GetProcessById(int id);

        #endregion
    }
}
