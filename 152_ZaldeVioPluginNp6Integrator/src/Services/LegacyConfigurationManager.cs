/*
 * Copies values from legacy locations into the current node configuration. Configure walks each
 * node section, reads each parameter's value from the plugin either by configuration type or,
 * failing that, by node name, then stores it on the parameter, converting numeric time units
 * through GetConvertedParameter. A section is written back through the configuration manager only
 * when some value differed, and the plugin controller is asked for more time after each node.
 */
using System;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using System.ComponentModel.Composition;
using System.Text.RegularExpressions;
using ZaldeVio.Framework.Extensions;
using ZaldeVio.Framework.InternalServices;

namespace ZaldeVio.Plugin.Np6Integrator.Services
{
    [Export(typeof(ILegacyConfigurationMananger))]
    public class LegacyConfigurationManager : ILegacyConfigurationMananger
    {
        [Import]
        public IConfigurationManager ConfigurationManager { get; set; }

        [Import]
        public INp6IntegratorPlugin IxveRioPlugin { get; set; }

        [Import]
        public IPluginController PluginController { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        public void Configure()
        {
            // Entries are read below as node name keys paired with section values.
            var sectionByNodeNames = ConfigurationManager.GetSectionsWithParameterWithLegacyLocation();
			// Node names such as ABC1234 match; only matching nodes can use the node-name lookup
			// below.
			var nodeNameRegex = new Regex(@"^[A-z]{3}[0-9]{4}$");

			// Shared by the inner loop and reset after each update, so the flag tracks one node
			// section at a time.
			var sectionHasChanged = false;

			sectionByNodeNames.Each(nodeNameSection =>
			{
				var nodeName = nodeNameSection.Key;
				var section = nodeNameSection.Value;

				section.LegacyLocationParameters.Each(parameter =>
				{
					string legacyValue = null;
					// A set ConfigurationType takes precedence over the node-name lookup; both
					// lookups also receive the current ValueString.
					if (parameter.LegacyLocation.ConfigurationType.IsNotNullOrWhiteSpace())
					{
						legacyValue = IxveRioPlugin.GetConfigurationParam(
							 parameter.LegacyLocation.ConfigurationType,
							 parameter.LegacyLocation.SectionName, 
							 parameter.LegacyLocation.ParameterName, 
							 parameter.ValueString);
					}
					else if (nodeNameRegex.Match(nodeName).Success)
					{
						legacyValue = IxveRioPlugin.GetServiceConfigurationParam(
							nodeName,  parameter.LegacyLocation.SectionName,
							parameter.LegacyLocation.ParameterName, parameter.ValueString);
					}
					else
					{
						// Leaves only this parameter's lambda: the parameter keeps its value and
						// the loop moves to the next one.
						return;
					}
					
					// Change detection uses the raw legacy value, before any conversion.
					if(parameter.ValueString != legacyValue)	
					{
						sectionHasChanged = true;
					}
					try
					{
					if(parameter.LegacyLocation.LegacyConverter != null)
					{	
						// GetConvertedParameter changes the same object in place; a non-numeric
						// value makes Convert.ToInt64 throw, which the catch below logs, leaving
						// ValueString unchanged.
						parameter = GetConvertedParameter(parameter, legacyValue);
					}
					else
					{
						parameter.ValueString = legacyValue;
					}
					}
					catch (Exception ex)
					{
						// Logged at debug level only; the remaining parameters are still
						// processed.
						Logger.WriteDebug("Unable to configure the parameter {0} via Legacy Location with the following value: {1}".Fmt(parameter.Name, legacyValue), ex);
					}
				});

				if(sectionHasChanged)
				{
					// Written back at most once per node, and only when at least one value
					// differed.
					ConfigurationManager.UpdateNodeSection(section, nodeName);
					sectionHasChanged = false;
				}

				// Called once per node section, whether or not it changed.
				PluginController.RequestAdditionalTime();
			});
        }

		/// <summary>
		/// Turns a whole number in the given unit into TimeSpan text; for Seconds, "90" gives
		/// "00:01:30", and a null value converts to 0, giving "00:00:00". Any other converter
		/// copies the value as is.
		/// </summary>
		public Parameter GetConvertedParameter(Parameter parameter, string valueString)
		{
			switch(parameter.LegacyLocation.LegacyConverter)
			{
				case LegacyConverterEnum.Ticks: parameter.ValueString = TimeSpan.FromTicks(Convert.ToInt64(valueString)).ToString();
				break;
				case LegacyConverterEnum.Milliseconds: parameter.ValueString = TimeSpan.FromMilliseconds(Convert.ToInt64(valueString)).ToString();
				break;
				case LegacyConverterEnum.Seconds: parameter.ValueString = TimeSpan.FromSeconds(Convert.ToInt64(valueString)).ToString();
				break;
				case LegacyConverterEnum.Minutes: parameter.ValueString = TimeSpan.FromMinutes(Convert.ToInt64(valueString)).ToString();
				break;
				case LegacyConverterEnum.Hours: parameter.ValueString = TimeSpan.FromHours(Convert.ToInt64(valueString)).ToString();
				break;
				case LegacyConverterEnum.Days: parameter.ValueString = TimeSpan.FromDays(Convert.ToInt64(valueString)).ToString();
				break;
				default: parameter.ValueString = valueString;
				break;
			}
			return parameter;
		}

    }
}
