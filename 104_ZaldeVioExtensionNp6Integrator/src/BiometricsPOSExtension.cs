using System;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Extension.Np6Integrator
{
	/// <summary>
	/// Biometrics plug-in's extension.
	/// </summary>
	[Export(typeof(INp6IntegratorExtension))]
	[RequirePlugin(PluginShortName)]
	public class BiometricsPOSExtension : Np6IntegratorExtensionBase
	{
		#region Private constants

		private const string PluginShortName = "BiometricsPOS";
		private const string PluginAssemblyName = "ZaldeVio.Plugin.BiometricsPOS.dll";

		#endregion

		#region Components
		
		/// <summary>
		/// 'This' plugin
		/// </summary>
		private INp6IntegratorPlugin _instance { get; set; }

		/// <summary>
		/// Handle to the microkernel.
		/// </summary>
		[Import]
		public IMicrokernel Microkernel { get; set; }

		/// <summary>
		/// Handle to the logger.
		/// </summary>
		[Import]
		public ILogger Logger { get; set; }

		/// <summary>
		/// Handle to configuration manager.
		/// </summary>
		[Import]
		public IConfigurationManager ConfigurationManager { get; set; }

		#endregion
		
		#region Extension methods

		/// <summary>
		/// Where control is trnsfered if the plugin_PluginStarting event is subscribed to.
		/// </summary>
		/// <param name="instance">The plugin instance.</param>
		public override void OnStarting(INp6IntegratorPlugin instance)
		{
			// Every failure is logged at debug level and swallowed, so a broken topology or
			// configuration never stops the host from starting.
			try
			{
				Logger.WriteDebug("[{0} Extension] Here we are starting the Plugin Load process".Fmt(PluginShortName));
				_instance = instance;

				// The query is deferred: GetServices and IsStartOnLoad run again on each Any, Each
				// and FirstOrDefault below, so _instance must be set before this line and the
				// topology is read three times.
				var pos = _instance.GetServices("POS").Where(IsStartOnLoad).Distinct();
				// No start-on-load POS service means this node is not a till; nothing is added and
				// the configuration is left as it is.
				if (!pos.Any())
				{
					Logger.WriteDebug("[Biometrics Extension] Node is not a POS service. Biometrics plug-ins will not be loaded");
					return;
				}

				// The plugin is added to every matching service, but only the first one's
				// identifier is written into the configuration below.
				pos.Each(AddPluginOnTopology);

				// configure the plugin based on settings in the np6 topology file.
				MergeConfiguration(pos.FirstOrDefault());
			}
			catch (Exception ex)
			{
				Logger.WriteDebug("[Biometrics Extension] - Error  while starting the extension. Please see the error details: ", ex);
			}
		}

		private void AddPluginOnTopology(string serviceIdentifier)
		{
			//// After loaded get the extended plugin's handle and add it to the topology dynamically using Microkernel.
			Logger.WriteDebug("[{0}] Adding Biometrics plugin on topology on node '{1}'".Fmt(PluginShortName, serviceIdentifier));

			  // create the options to add the plug-in to the topology
			var npIntegratorPluginTopologyOptions = new PluginTopologyOptions(true, false, true);

			// Now add the plug-in to the topology
			Microkernel.AddPluginOnTopology(PluginAssemblyName, serviceIdentifier, true, npIntegratorPluginTopologyOptions);
		}

		
		private bool IsStartOnLoad(string serviceIdentifier)
		{
			bool isStartOnLoad;
			// A missing, empty or non-boolean "startonload" value fails TryParse and counts as
			// false, so only services explicitly set to "true" are picked.
			return bool.TryParse(_instance.GetServiceAttributes(serviceIdentifier, "startonload", "false"), out isStartOnLoad) && isStartOnLoad;
		}

		/// <summary>
		/// Gets fired when 'this' plugin is about to be stopped.
		/// </summary>
		/// <param name="instance">
		/// The plugin instance.
		/// </param>
		public override void OnStopping(INp6IntegratorPlugin instance)
		{
			Logger.WriteDebug("[{0} Extension] Stopping extension.".Fmt(PluginShortName));
		}

		#endregion

		#region Private methods

		/// <summary>
		/// posId is the first start-on-load POS service; a null or blank value keeps the posId
		/// already in the file.
		/// </summary>
		private void MergeConfiguration(string posId)
		{
			// A missing "Biometrics" section is logged and skipped, so no posId is written.
			Section section = ConfigurationManager.ReadSection("Biometrics");
			if (section == null)
			{
				Logger.WriteDebug("[Biometrics Extension] Could not read NP# Biometrics configuration section");
				return;
			}

			// Insert the POS ID in the "posId" parameter of the "Biometrics" configuration section.
			// If we don't have a posId in the topology, use the default value in the config file. 
			if (!string.IsNullOrWhiteSpace(posId))
			{
				section.Get("posId").ValueString = posId;
			}

			// Apply configuration updates
			ConfigurationManager.UpdateSection(section, false, true, true);
		}
		#endregion
	}
}
