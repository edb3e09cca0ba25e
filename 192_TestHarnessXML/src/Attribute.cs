/*
 * Holds one XML attribute as a tree node. It is built from constructor arguments or filled from an
 * XmlReader positioned on an attribute, then written back with its prefix and namespace. In paths
 * it is addressed as @Name, and it can be compared with another attribute under a CompareSettings.
 */
using System;
using System.Xml;

namespace TestHarness.XML
{
	public sealed class Attribute : Node
	{
		public Attribute(Node parent, string localName = "", string value = "", string namespaceURI = "", string prefix = "")
			: base(parent)
		{
            // Name joins the prefix and local name with a colon, so prefix "x" and local name "id"
            // give "x:id"; a blank or whitespace prefix leaves just the local name.
            Name = string.IsNullOrWhiteSpace(prefix) ? localName : string.Format("{0}:{1}", prefix, localName);

			LocalName = localName;

			NamespaceURI = namespaceURI;

			Prefix = prefix;

			Value = value;
		}

		public string Name { get; private set; }

		public string LocalName { get; private set; }

		public string NamespaceURI { get; private set; }

		public string Prefix { get; private set; }

		public string Value { get; private set; }

		/// <summary>
		/// Throws unless the reader sits on an attribute; Depth is taken from the reader, so the
		/// node keeps its nesting level from the source.
		/// </summary>
		public override void ReadXml(XmlReader reader)
		{
			if (reader.NodeType == XmlNodeType.Attribute)
			{
				Value = reader.Value;

				Name = reader.Name;

				LocalName = reader.LocalName;

				NamespaceURI = reader.NamespaceURI;

				Prefix = reader.Prefix;

				Depth = reader.Depth;
			}
			else
			{
				throw new InvalidOperationException("Can not read node of type different than 'Attribute'");
			}
		}

		public override void WriteXml(XmlWriter writer)
		{
			writer.WriteAttributeString(Prefix, LocalName, NamespaceURI, Value);
		}

		protected override string GetLocalXPath(bool includeIndex)
		{
			return string.Format("@{0}", Name);
		}

		internal static bool Compare(Attribute node1, Attribute node2, CompareSettings settings)
		{
			if (node1 == null || node2 == null)
			{
				throw new ArgumentNullException("node");
			}

			// Names ignore case only when both IgnoreCase and IgnoreCaseInNodeNames are set, while
			// values follow IgnoreCase alone; the namespace URI and prefix checks below are always
			// case-sensitive and can only be skipped outright.
			var nodeNameStringComparison = (settings.IgnoreCase && settings.IgnoreCaseInNodeNames) ? StringComparison.InvariantCultureIgnoreCase : StringComparison.InvariantCulture;
			var valueStringComparison = settings.IgnoreCase ? StringComparison.InvariantCultureIgnoreCase : StringComparison.InvariantCulture;

			if (!node1.LocalName.Equals(node2.LocalName, nodeNameStringComparison))
			{
				return false;
			}

			if (!settings.IgnoreNamespace && !node1.NamespaceURI.Equals(node2.NamespaceURI, StringComparison.InvariantCulture))
			{
				return false;
			}

			if (!settings.IgnorePrefixes && !node1.Prefix.Equals(node2.Prefix, StringComparison.InvariantCulture))
			{
				return false;
			}

			// A WhitespaceOption outside the three handled values skips the value check, so the
			// attributes count as equal once the name checks pass.
			switch (settings.WhitespaceOption)
			{
				case CompareSettings.WhitespaceCompareOptions.None:
					if (!node1.Value.Equals(node2.Value, valueStringComparison))
					{
						return false;
					}
					break;
				case CompareSettings.WhitespaceCompareOptions.Normalize:
					if (!node1.Value.ToNormalForm().Equals(node2.Value.ToNormalForm(), valueStringComparison))
					{
						return false;
					}
					break;
				case CompareSettings.WhitespaceCompareOptions.Strip:
					if (!node1.Value.Strip().Equals(node2.Value.Strip(), valueStringComparison))
					{
						return false;
					}
					break;
			}

			return true;
		}

	}
}
