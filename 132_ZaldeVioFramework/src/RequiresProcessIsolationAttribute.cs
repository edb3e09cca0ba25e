using System;

namespace ZaldeVio.Framework {
	/// <summary>
	/// Attribute in charge of topology configurations.
	/// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public sealed class RequiresProcessIsolationAttribute : PluginMetaDataAttribute { }
}
