using System;

namespace ZaldeVio.Contracts.PosContracts.Np6Integrator
{
	/// <summary>Attribute for specifying the required NP6 Integrator plugins that a given plugin must use.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequirePluginAttribute : Attribute
	{
		/// <summary>The required plugin short name.</summary>
		/// <remarks>This name must match the generic name defined by 'IShortName'.</remarks>
		public string PluginShortName { get; private set; }

		/// <summary>Initializes a new instance of the <see cref="RequirePluginAttribute" /> class.</summary>
		/// <param name="pluginShortName">The required plugin short name.</param>
		public RequirePluginAttribute(string pluginShortName)
		{
			// The name is stored as given, with no null or empty check. AllowMultiple lets one
			// plugin declare several requirements.
			PluginShortName = pluginShortName;
		}
	}
}
