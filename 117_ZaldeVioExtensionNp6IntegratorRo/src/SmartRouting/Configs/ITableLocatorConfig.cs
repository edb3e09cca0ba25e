/*
 * Contract for startup from a plugin instance and for reading table locator settings from one
 * configuration section.
 */
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Extension.Np6Integrator.Routing.SmartRouting.Configs
{
	public interface ITableLocatorConfig
	{
		void OnStart( INp6IntegratorPlugin instance );
		void ReadTableLocatorConfiguration( Section section );
	}
}
