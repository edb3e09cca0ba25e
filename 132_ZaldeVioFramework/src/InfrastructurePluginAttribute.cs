using System;

namespace ZaldeVio.Framework {
	/// <summary>
	/// Attribute in charge of topology configurations, indicating that the plugin is infrastructure.
	/// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public sealed class InfrastructurePluginAttribute : PluginMetaDataAttribute { }
}
