/*
 * Fills the TableLocatorConfig subsection of the SmartRouting section with an enabled flag and a
 * table label template. OnStart must supply the plugin instance before
 * ReadTableLocatorConfiguration, as SmartRoutingConfig.Merge does.
 */
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Extension.Np6Integrator.Routing.Extensions;
using ZaldeVio.Extension.Np6Integrator.Routing.Helpers;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Extension.Np6Integrator.Routing.SmartRouting.Configs
{
	[Export(typeof(ITableLocatorConfig))]
	public class TableLocatorConfig : ITableLocatorConfig
	{
		private INp6IntegratorPlugin _instance;

		[Import]
		public ILogger Logger { get; set; }
		
		[Import]
		public IParameterExtensionClass ParameterExtension { get; set; }

		public void OnStart(INp6IntegratorPlugin instance)
		{
			_instance = instance;
		}

		public void ReadTableLocatorConfiguration(Section section)
		{
			// A missing subsection is only logged, and nothing is written.
			var tableLocatorConfigSection = section.SubSections.FirstOrDefault(p => p.Name == "TableLocatorConfig");

			if (tableLocatorConfigSection == null)
			{
				Logger.WriteDebug("[Smart Routing] Section 'Table Locator Configuration' not found on Configuration Manager");
				return;
			}

			// IsEnabled comes from the helper's check on the instance. The template falls back to
			// the default shown when the store-wide TableLocator setting is absent.
			var canBeStarted = TableLocatorHelper.CheckIfTableLocatorCanBeStarted(_instance);
			var template = _instance.GetConfigurationParam("Store.wide", "TableLocator", "template", "[ORDERTYPE][TAG][-][TABLE]");

			ParameterExtension.SetParameter(tableLocatorConfigSection.Parameters, "IsEnabled", canBeStarted.ToString());
			ParameterExtension.SetParameter(tableLocatorConfigSection.Parameters, "Template", template);
		}
	}
}
