/*
 * Registers as an exported extension that requires the "Reports" plugin. On start it gathers the
 * start-on-load services of the types WAY, POS, ALRIDEX and RPS. When a PST service starts on
 * load, it also adds the valid node names from the store-wide LoadReportNodesOnServer setting. The
 * combined list is de-duplicated and handed to the imported configurator, and nothing is
 * configured when the list is empty. OnStopping does nothing.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Extension.Np6Integrator.USReports.Operations.Configurator;
using ZaldeVio.Extension.Np6Integrator.USReports.Operations.Extensions;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Extension.Np6Integrator.USReports.Operations
{
	[Export(typeof(INp6IntegratorExtension))]
	[RequirePlugin("Reports")]
	public class UsReportsOperationsNp6IntegratorExtension : Np6IntegratorExtensionBase
	{
		private const string SectionOperationMode = "OperationMode";

		private const string ConfigurationStoreWide = "Store.wide";

		private const string LoadReportNodesOnServer = "LoadReportNodesOnServer";

		[Import]
		public ILogger Logger { get; set; }

		[Import]
		public IExtensionConfigurator ExtensionConfigurator { get; set; }

		private INp6IntegratorPlugin Integrator { get; set; }

		public override void OnStarting(INp6IntegratorPlugin instance)
		{
			this.Integrator = instance;
			var servicesToMap = this.GetInstances().ToList();
			servicesToMap.AddRange(this.GetNodesToRunOnServer());
			// Distinct is needed again after AddRange, because a node named in
			// LoadReportNodesOnServer can also be a start-on-load instance.
			servicesToMap = servicesToMap.Distinct().ToList();

			// With no nodes, the configurator is never called and no USReportsOperations section
			// is built.
			if (servicesToMap.Count <= 0)
			{
				return;
			}

			this.ExtensionConfigurator.ConfigureReportsExtension(instance, servicesToMap);
		}

		private System.Collections.Generic.IEnumerable<string> GetInstances()
		{
			var posInstances = new System.Collections.Generic.List<string>();
			var posServices = this.GetServicesByType("POS");
			var wayServices = this.GetServicesByType("WAY");
			var alridexServices = this.GetServicesByType("ALRIDEX");
			var rpsServices = this.GetServicesByType("RPS");

			// The concatenation order is WAY, POS, ALRIDEX, RPS, which fixes the order nodes appear in
			// the configuration.
			var posServicesToMap = posInstances
				.Concat(wayServices)
				.Concat(posServices)
				.Concat(alridexServices)
				.Concat(rpsServices)
				.Where(this.IsStartOnLoad);

			return posServicesToMap.Distinct();
		}

		private System.Collections.Generic.IEnumerable<string> GetServicesByType(string serviceType) => Integrator.GetServices(serviceType);

		private System.Collections.Generic.IEnumerable<string> GetNodesToRunOnServer()
		{
			var psts = this.Integrator.GetServices("PST");
			// Server-side report nodes are considered only when at least one PST service starts on
			// load.
			bool anyPstStartOnLoad = psts.Any(this.IsStartOnLoad);

			if (anyPstStartOnLoad == false)
			{
				return System.Linq.Enumerable.Empty<string>();
			}

			var reportNodesValue = Integrator.GetConfigurationParam(ConfigurationStoreWide, SectionOperationMode, LoadReportNodesOnServer);

			if (reportNodesValue == null)
			{
				return System.Linq.Enumerable.Empty<string>();
			}

			var nodes = new System.Collections.Generic.List<string>();
			// The value is split on commas only, with no trimming. For example, "POS0001,
			// WAY0002,BAD" yields only POS0001: " WAY0002" has a leading space, so its length is 8
			// rather than 7, and "BAD" matches no prefix.
			reportNodesValue.Split(',')
				.Where(s => s.IsValidNode())
				.Each(s => nodes.Add(s));

			Logger.WriteDebug($"LoadReportNodesOnServer configured with value '{reportNodesValue}'");

			if (nodes.Count > 0)
			{
				Logger.WriteDebug($"The following node(s) configured on 'LoadReportNodesOnServer' param will be added for Reports Plugin: {string.Join(", ", nodes)}");
			}

			return nodes;
		}

		public override void OnStopping(INp6IntegratorPlugin instance)
		{
		}

		private bool IsStartOnLoad(string serviceIdentifier)
		{
			// bool.TryParse ignores case, and on an unparsable value it leaves startonload false,
			// so such services are treated as not starting on load.
			bool.TryParse(this.Integrator.GetServiceAttributes(serviceIdentifier, "startonload", "false"), out var startonload);
			return startonload;
		}
	}
}
