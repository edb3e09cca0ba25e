/*
 * Declares operations to load a library, detect and copy POS databases, start with an integrator
 * plugin and finish by an int identifier, and exposes database file names and command-line
 * argument arrays by key.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;

namespace ZaldeVio.Plugin.Np6Integrator
{
    public interface IUpdtMainCore
    {
        #region Methods

        void DetectAndCopyPosDbs();

        void Start(INp6IntegratorPlugin integratorInstance);

        void Finish(int who);

        void LoadLibrary();

        #endregion

        #region Properties

        IList<string> PosdbFileNames { get; }

        IDictionary<string, string[]> PosCommandLineArgs { get; }

        #endregion
    }
}
