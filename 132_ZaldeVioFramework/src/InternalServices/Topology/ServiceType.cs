/*
 * A named service type holding a list of plugin sets, convertible to and from XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Annotations;

namespace ZaldeVio.Framework.InternalServices.Topology
{
	[Serializable]
	public class ServiceType
	{
		public static readonly XName ServiceTypeTag = "ServiceType";
		public static readonly XName TypeAttribute = "type";

		private readonly string _type;
		private readonly List<PluginSet> _pluginSets = new List<PluginSet>();

		public ServiceType([NotNull]string type)
		{
			// Rejects null, empty or whitespace-only names, and includes the bad value in the
			// exception message.
			if(string.IsNullOrWhiteSpace(type))
			{
				throw new ArgumentException("Invalid ServiceType type: " + type);
			}

			_type = type;
		}

		public string Type
		{
			get { return _type; }
		}

		public ICollection<PluginSet> PluginSets
		{
			get { return _pluginSets; }
		}

		public static ServiceType FromXml(XElement element)
		{
			var forEndpoint = new ServiceType(element.GetRequiredAttribute(TypeAttribute, false));
			// Only child elements named PluginSet are parsed, and any other children are ignored;
			// AddRange parses all of them right away.
			forEndpoint._pluginSets.AddRange(element.Elements(PluginSet.PluginSetTag).Select(PluginSet.FromXml));

			return forEndpoint;
		}

		public XElement ToXml()
		{
			// Writes the type attribute and one child per plugin set, the same shape that FromXml
			// reads back.
			return new XElement(ServiceTypeTag, TypeAttribute.ToAttribute(_type), _pluginSets.Select(o => o.ToXml()));
		}
	}

	/// <summary>
	/// Carries no data; handlers only learn that the topology changed.
	/// </summary>
	[Serializable]
	public class TopologyChangedEventArgs : EventArgs
	{
	}
}
