#region using
using System;
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.PerfCounters.Internals;

#endregion

namespace ZaldeVio.Framework
{
	/// <summary>
	/// A data item representing the metadata/settings of a single plugin (assembly)
	/// </summary>
	[Serializable]
	public class PluginDescriptor : IEquatable<PluginDescriptor>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PluginDescriptor"/> class. Used for deserialization.
		/// </summary>
		public PluginDescriptor()
		{
			// The metadata query methods below enumerate these collections directly, so they start
			// empty rather than null. That way a deserialized or freshly built descriptor answers
			// "none found" instead of throwing.
			PerfCounters = Enumerable.Empty<PerfCounter>();
			ReferencedAssemblies = Enumerable.Empty<AssemblyDescriptor>();
			AuthorizedReferencedAssemblies = Enumerable.Empty<AssemblyDescriptor>();
			MetaDataAttributes = Enumerable.Empty<PluginMetaDataAttribute>();
		}

		/// <summary>
		/// Gets or sets the fully qualified name of the type that implements this plugin (including the namespace part).
		/// </summary>
		/// <value>
		/// The fully qualified name of the type.
		/// </value>
		public string PluginTypeFullName { get; set; }

		/// <summary>
		/// Gets or sets the full name of the assembly containing this plugin, including version information.
		/// </summary>
		/// <value>
		/// The full name of the assembly.
		/// </value>
		public string AssemblyFullName { get; set; }

		/// <summary>
		/// Gets or sets the name of the assembly file containing this plugin.
		/// </summary>
		/// <value>
		/// The name of the assembly file.
		/// </value>
		public string AssemblyFile { get; set; }

		/// <summary>
		/// Gets or sets the version of this plugin.
		/// </summary>
		/// <value>
		/// The version.
		/// </value>
		public Version Version { get; set; }

		/// <summary>
		/// Gets or sets the name of the plugin's private folder.
		/// </summary>
		/// <value>
		/// The name of the private folder.
		/// </value>
		public string PrivateFolder { get; set; }

		/// <summary>
		/// Gets or sets the location of the plugin assembly.
		/// </summary>
		/// <value>
		/// The assembly location.
		/// </value>
		public string AssemblyLocation { get; set; }

		/// <summary>
		/// Gets or sets the short name of this plugin.
		/// </summary>
		/// <value>
		/// The short name.
		/// </value>
		public string ShortName { get; set; }

		/// <summary>
		/// Gets or sets the service contract type.
		/// </summary>
		/// <value>
		/// The service contract type.
		/// </value>
		public TypeDescriptor ServiceContract { get; set; }

		/// <summary>
		/// Gets a value indicating whether this instance has a service contract.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance has a service contract; otherwise, <c>false</c>.
		/// </value>
		public bool HasServiceContract { get { return ServiceContract != null; } }

		/// <summary>
		/// Gets or sets the meta data attributes of this plugin.
		/// </summary>
		/// <value>
		/// The meta data attributes.
		/// </value>
		public IEnumerable<PluginMetaDataAttribute> MetaDataAttributes { get; set; }

		/// <summary>
		/// Gets or sets the performance counter of this plugin.
		/// </summary>
		/// <value>
		/// The performance counter.
		/// </value>
		public IEnumerable<PerfCounter> PerfCounters { get; set; }

		/// <summary>
		/// Gets or sets the signature of this plugin (formerly strong name respectively public key token).
		/// </summary>
		/// <value>
		/// The signature (formerly strong name respectively public key token).
		/// </value>
		public string Signature { get; set; }

		/// <summary>
		/// Gets or sets the referenced assemblies.
		/// </summary>
		/// <value>
		/// The referenced assemblies.
		/// </value>
		public IEnumerable<AssemblyDescriptor> ReferencedAssemblies { get; set; }

		/// <summary>
		/// Gets or sets the authorized referenced assemblies.
		/// </summary>
		/// <value>
		/// The authorized referenced assemblies.
		/// </value>
		public IEnumerable<AssemblyDescriptor> AuthorizedReferencedAssemblies { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance supports live reloading.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is live reload enabled; otherwise, <c>false</c>.
		/// </value>
		public bool IsLiveReloadEnabled { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is authorized.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is authorized; otherwise, <c>false</c>.
		/// </value>
		public bool IsAuthorized { get; set; }

		#region IEquatable<PluginDescriptor> Members

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <param name="other">An object to compare with this object.</param>
		/// <returns>
		/// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
		/// </returns>
		public bool Equals(PluginDescriptor other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// Identity is the assembly location alone, compared ordinally and case-sensitively.
			// Two descriptors for different plugin types in the same file count as equal, and two
			// with a null location are equal too.
			return string.Equals(AssemblyLocation, other.AssemblyLocation);
		}

		/// <summary>
		/// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
		/// </summary>
		/// <param name="obj"> The <see cref="System.Object"/> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			// An exact type match is required here, so a subclass instance is never equal to a
			// base instance through this overload.
			if (obj.GetType() != GetType()) return false;

			return Equals((PluginDescriptor)obj);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		public override int GetHashCode()
		{
			// This must stay in step with Equals, so it hashes only AssemblyLocation. A null
			// location maps to 0, matching the rule that two null locations are equal.
			return AssemblyLocation != null ? AssemblyLocation.GetHashCode() : 0;
		}

		#endregion

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			// This returns null while ShortName has not been set.
			return ShortName;
		}

		/// <summary>
		/// Determines whether this plugin contains a meta data attribute of the specified type.
		/// </summary>
		/// <typeparam name="T">the attribute type</typeparam>
		/// <returns> <c>true</c> if this plugin contains a meta data attribute of the specified type; otherwise, <c>false</c>.</returns>
		public bool HasMetaDataAttribute<T>() where T : PluginMetaDataAttribute
		{
			// The "is" test also matches attributes derived from T, not only exact T.
			return MetaDataAttributes.Any(a => a is T);
		}

		/// <summary>
		/// Gets a meta data attributes of the specified type of this plugin.
		/// </summary>
		/// <typeparam name="T">the attribute type</typeparam>
		/// <returns> the requested meta data attribute or NULL if it does not exists.</returns>
		public T GetMetaDataAttribute<T>() where T : PluginMetaDataAttribute
		{
			// The cast cannot fail, because the predicate yields only T instances, or null when
			// nothing matches. "is T" also matches subclasses of T, and the first one in
			// collection order wins.
			return (T)MetaDataAttributes.FirstOrDefault(a => a is T);
		}

		/// <summary>
		/// Gets meta data attributes of the specified type of this plugin.
		/// </summary>
		/// <typeparam name="T">the attribute type</typeparam>
		/// <returns> the requested meta data attributes or empty collection if none found.</returns>
		public IEnumerable<T> GetMetaDataAttributes<T>() where T : PluginMetaDataAttribute
		{
			// ToArray takes a snapshot, so the caller's result does not change if
			// MetaDataAttributes is later reassigned. OfType keeps the source order and includes
			// subclasses of T.
			return MetaDataAttributes.OfType<T>().ToArray();
		}
	}
}
