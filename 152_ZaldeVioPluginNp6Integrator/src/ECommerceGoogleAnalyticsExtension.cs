/*
 * Adds the ECommerceGoogleAnalytics plugin to the topology when the Store.wide GoogleAnalytics
 * isEnabled parameter is exactly "true". OnStarting keeps the integrator instance in _instance.
 * SetupExtension then picks a role. A node with a WAY service gets the fixed server node and a
 * section holding the Google id, URL, custom metrics and custom dimensions. Failing that, a node
 * with a CSO service gets a per-instance client node with an empty section. _nodeName is set by
 * each AddPluginOnTopology step and read by the Configure step that follows it, so that order must
 * hold.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;

using Np6MinimunVersionAttribute = ZaldeVio.Contracts.PosContracts.Np6Integrator.Np6MinimunVersionAttribute;
using RequirePluginAttribute = ZaldeVio.Contracts.PosContracts.Np6Integrator.RequirePluginAttribute;


namespace ZaldeVio.Plugin.Np6Integrator
{

	[Export(typeof(INp6IntegratorExtension))]
	[RequirePlugin("ECommerceGoogleAnalytics")]
	[Np6MinimunVersion("26.0.0.0")]
	public class ECommerceGoogleAnalyticsExtension : Np6IntegratorExtensionBase
	{
		private const string NodeNameForServer = "ECommerceGoogleAnalyticsServer";
		private const string BaseNodeNameForClient = "ECommerceGoogleAnalyticsClient";
		private const string PluginName = "ZaldeVio.Plugin.ECommerceGoogleAnalytics.dll";

		private INp6IntegratorPlugin _instance;
		private string _nodeName;

		[Import]
		public IMicrokernel Microkernel { get; set; }

		[Import]
		public ILogger Logger { get; set; }

		[Import]
		public ISystemProperties SystemProperties { get; set; }

		public override void OnStarting(INp6IntegratorPlugin instance)
		{
			_instance = instance;
			// An exact, case-sensitive match: "True", or a missing parameter (null default),
			// leaves the extension inactive.
			if (instance.GetConfigurationParam("Store.wide", "GoogleAnalytics", "isEnabled", null) != "true")
			{
				return;
			}

			Logger.WriteDebug("ECommerceGoogleAnalytics feature is enabled.");

			SetupExtension();
		}

		public override void OnStopping(INp6IntegratorPlugin instance)
		{
		}

		private void SetupExtension()
		{
			string wayNodeName = _instance.GetServices("WAY").FirstOrDefault();

			string csoNodeName = _instance.GetServices("CSO").FirstOrDefault();

			// WAY wins when both services exist. Only whether the first alias of each kind is
			// non-null matters.
			if (wayNodeName != null)
			{
				AddPluginOnTopologyAsServer();
			}
			else if (csoNodeName != null)
			{
				AddPluginOnTopologyAsClient();
			}
			else
			{
				Logger.WriteDebug("ECommerceGoogleAnalytics not initialized.");
			}
		}

		private void AddPluginOnTopologyAsClient()
		{
			Logger.WriteDebug("Adding ECommerceGoogleAnalytics plugin on topology as client.");

			var options = new PluginTopologyOptions(true, false, true);
			// Client nodes carry the instance name, e.g. "ECommerceGoogleAnalyticsClient-POS01"
			// for instance POS01, so each client gets its own node.
			_nodeName = "{0}-{1}".Fmt(BaseNodeNameForClient, SystemProperties.Get(DefaultSystemProperties.InstanceName));
			Microkernel.AddPluginOnTopology(PluginName, _nodeName, true, options);
			ConfigureSectionAsClient();
		}

		private void ConfigureSectionAsClient()
		{
			// The client section is committed without any parameters.
			ICommitableConfigurationSectionBuilder sectionBuilder = _instance.CreateConfigurationSectionBuilder("ECommerceGoogleAnalytics", _nodeName);
			sectionBuilder.Commit();
		}

		private void AddPluginOnTopologyAsServer()
		{
			Logger.WriteDebug("Adding ECommerceGoogleAnalytics plugin on topology as server.");

			var options = new PluginTopologyOptions(false, true, true);
			_nodeName = NodeNameForServer;
			Microkernel.AddPluginOnTopology(PluginName, _nodeName, true, options);
			ConfigureSectionAsServer();
		}

		/// <summary>
		/// Turns every non-empty customDimensionN parameter of the first WAY alias into "value=N",
		/// joined by '&amp;'. N is the matched text, so leading zeros stay:
		/// customDimension2="store" and customDimension07="region" give "store=2&amp;region=07", in
		/// enumeration order. The anchored, case-sensitive pattern skips all other keys.
		/// </summary>
		private string CustomDimensionsToString()
		{
			const string pattern = @"^customDimension(?<N>\d+)$";
			var sb = new StringBuilder();
			var regex = new Regex(pattern);
			var alias = _instance.GetServices("WAY").FirstOrDefault();
			var parameters = _instance.GetConfigurationSectionParameters(alias, "Store.wide", "GoogleAnalytics");
			foreach (var param in parameters.Where(c => !String.IsNullOrEmpty(c.Value)))
			{
				Match match = regex.Match(param.Key);
				if (match.Success)
				{
					sb.Append(param.Value + "=" + match.Groups["N"].Value + "&");
				}
			}
			// Drops the last separator. With no matches the result is "".
			if (sb.Length > 0 && sb[sb.Length - 1] == '&')
			{
				sb.Remove(sb.Length - 1, 1);
			}
			return sb.ToString();
		}

		private void ConfigureSectionAsServer()
		{
			ICommitableConfigurationSectionBuilder sectionBuilder = _instance.CreateConfigurationSectionBuilder("ECommerceGoogleAnalytics", _nodeName);
			// The chained builder calls all act on the one section committed at the end.
			sectionBuilder.FromConfiguration("Store.wide", "GoogleAnalytics", mapper =>
				mapper.MapParameter("idGoogle", "idGoogle")).
				FromConfiguration("Store.wide", "GoogleAnalytics", mapper =>
				mapper.MapParameter("urlGoogle", "urlGoogle")).SetParameter("IsServerMode", "true");

			const int maximumNumberOfCustomMetrics = 20;

			var customMetrics = new StringBuilder();
			// Probes indices 1 to 20, trying customMetricN before customMetric0N, so customMetric3
			// wins over customMetric03. The index is written without zeros, and the trailing '&'
			// is kept: customMetric1=a and customMetric03=b give "a=1&b=3&". From 10 up, the
			// fallback key becomes customMetric010 and so on.
			for (int i = 1; i <= maximumNumberOfCustomMetrics; i++)
			{
				string customMetric = _instance.GetConfigurationParam("Store.wide", "GoogleAnalytics", "customMetric" + i, null);
				if (customMetric == null)
				{
					//supports leading-zero custom metrics, this way we don't need to index sequentially.
					customMetric = _instance.GetConfigurationParam("Store.wide", "GoogleAnalytics", "customMetric0" + i, null);
				}
				if (customMetric != null)
				{
					customMetrics.Append(customMetric + "=" + i + "&");
				}
			}

			sectionBuilder.SetParameter("customMetrics", customMetrics.ToString());

			sectionBuilder.SetParameter("customDimensions", CustomDimensionsToString());

			sectionBuilder.Commit();
		}
	}
}
