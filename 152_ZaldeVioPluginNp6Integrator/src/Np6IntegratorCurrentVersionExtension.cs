/*
 * Exported through MEF as an integrator extension, it registers a version-query command on the
 * plugin host when the host starts and unregisters it when the host stops.
 */
using System;
using System.ComponentModel.Composition;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;

namespace ZaldeVio.Plugin.Np6Integrator
{
    [Export(typeof(INp6IntegratorExtension))]
    public class Np6IntegratorCurrentVersionExtension : Np6IntegratorExtensionBase
    {
        private static int GetNp6IntegratorCurrentVersion(System.Xml.Linq.XElement message, out string response)
        {
            // Reports the version of the assembly that defines the plugin contract, not this
            // extension's assembly; the incoming message is ignored and the status is always 0.
            response = typeof(global::ZaldeVio.Contracts.PosContracts.Np6Integrator.INp6IntegratorPlugin).Assembly.GetName().Version.ToString();
            return 0;
        }

        public override void OnStarting(ZaldeVio.Contracts.PosContracts.Np6Integrator.INp6IntegratorPlugin instance)
        {
            instance.RegisterZaldeVioCommand("GetNp6IntegratorCurrentVersion", new ZaldeVioCommand(GetNp6IntegratorCurrentVersion));
        }

        public override void OnStopping(ZaldeVio.Contracts.PosContracts.Np6Integrator.INp6IntegratorPlugin instance)
        {
            // The command name must match the one registered in OnStarting.
            instance.UnregisterZaldeVioCommand("GetNp6IntegratorCurrentVersion", new ZaldeVioCommand(GetNp6IntegratorCurrentVersion));
        }
    }
}
