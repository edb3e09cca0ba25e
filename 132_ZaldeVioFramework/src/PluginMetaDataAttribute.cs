/*
 * Attributes that attach metadata to plugin classes: a service type string and a list of tags,
 * both deriving from a shared abstract base so plugin metadata can be found by that one type.
 */
using System;

using JetBrains.Annotations;

namespace ZaldeVio.Framework {

	[Serializable]
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public sealed class PluginServiceTypeAttribute : PluginMetaDataAttribute {
		public string ServiceType { get; set; }

		public PluginServiceTypeAttribute([NotNull] string serviceType) {
			ServiceType = serviceType;
		}
	}

	[Serializable]
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public sealed class PluginTagsAttribute : PluginMetaDataAttribute {
		public string[] Tags { get; set; }

		/// <summary>
		/// Because of params, [PluginTags("a", "b")] stores Tags as {"a", "b"}, and using it with
		/// no arguments stores an empty array.
		/// </summary>
		public PluginTagsAttribute([NotNull] params string[] tags) {
			Tags = tags;
		}
	}

	[Serializable]
	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public abstract class PluginMetaDataAttribute : Attribute { }

}
