/*
 * Registers routes and remote instances taken from Store.wide configuration sections, both on
 * start and on every reload. ConfigureExtension stores the integrator instance and passes all
 * enabled ZaldeVioRoute sections to the microkernel in one RegisterRoutes call. It then registers
 * each enabled ZaldeVioInstance section one at a time, so routes are in place before any remote
 * instance.
 */
using System;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.Linq;

using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.Np6Integrator
{
	[Export(typeof (INp6IntegratorExtension))]
	public class RemoteInstanceRegistratorExtension : Np6IntegratorExtensionBase
	{
		private const string ConfigurationType = "Store.wide";
		private const string RemoteInstanceSectionLikeName = "ZaldeVioInstance";
		private const string RouteSectionLikeName = "ZaldeVioRoute";
		private const string TrueValue = "true";

		private INp6IntegratorPlugin _instance;
		[Import]
		public IMicrokernel Microkernel { get; set; }
		[Import]
		public ILogger Logger { get; set; }

		public override void OnStarting(INp6IntegratorPlugin instance)
		{
			ConfigureExtension(instance);
		}

		public override void OnReloading(INp6IntegratorPlugin instance)
		{
			ConfigureExtension(instance);
		}

		public override void OnStopping(INp6IntegratorPlugin instance)
		{
		}

		private void ConfigureExtension(INp6IntegratorPlugin instance)
		{
			_instance = instance;
			RegisterRoutes();
			RegisterRemoteInstances();
		}

		private void RegisterRemoteInstances()
		{
			var remoteInstances = _instance.GetSectionsFromConfiguration(ConfigurationType, RemoteInstanceSectionLikeName);
			remoteInstances.Values.ToList().ForEach(RegisterRemoteInstance);
		}

		private void RegisterRemoteInstance(Dictionary<string, string> parameters)
		{
			// A blank isEnabled counts as enabled, and "true" in any casing is accepted; anything
			// else skips the instance. Each section must still hold the isEnabled, instanceName
			// and host keys, because the dictionary indexer throws on a missing key.
			string isEnabled = parameters["isEnabled"];
			var isEnabledValue = String.IsNullOrWhiteSpace(isEnabled) ? TrueValue : isEnabled;

			if (String.IsNullOrWhiteSpace(isEnabledValue) || !isEnabledValue.Equals(TrueValue, StringComparison.InvariantCultureIgnoreCase))
			{
				return;
			}
			string instanceName = parameters["instanceName"];
			string host = parameters["host"];
			try
			{
				Microkernel.RegisterInstanceFromOtherTopology(instanceName, host);
			}
			catch (Exception ex)
			{
				// A failure for one instance is logged twice, the second time as debug text with
				// the stack trace. It does not stop the remaining instances.
				Logger.Write(Logs.ErrorRegisteringRemoteInstance, instanceName, ex.Message);
				Logger.WriteDebug("Failed to register remote instance {0}. Error message: {1}. Stack Trace: {2}.".Fmt(instanceName, ex.Message, ex.StackTrace));
			}
		}

		private void RegisterRoutes()
		{
			var remoteRouteSections = _instance.GetSectionsFromConfiguration(ConfigurationType, RouteSectionLikeName);
			// Routes accept a blank isEnabled or exactly "true". Unlike remote instances this
			// match is case-sensitive, so "True" excludes a route.
			var enabledSections = remoteRouteSections.Values.Where(
				parameters => string.IsNullOrWhiteSpace(parameters["isEnabled"]) || parameters["isEnabled"] == TrueValue);
			var routes = enabledSections.Select(ToRouteInfo).ToList();
			Microkernel.RegisterRoutes(routes);
		}

		private static RouteInfo ToRouteInfo(Dictionary<string, string> parameters)
		{
			return new RouteInfo { From = parameters["from"],  To = parameters["to"]};
		}
	}
}
