/*
 * Contract that reads its settings from one configuration section.
 */
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Extension.Np6Integrator.Routing.SmartRouting.Configs
{
	public interface IRouteOrdersPerDevice
	{
		void Read( Section section );
	}
}
