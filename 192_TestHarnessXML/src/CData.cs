/*
 * Holds a CDATA section as a tree node: its text is read from an XmlReader on a CDATA node,
 * written back as CDATA, addressed as a numbered text() step, and compared by value under a
 * CompareSettings.
 */
using System.Xml;
using System;
using System.Linq;

namespace TestHarness.XML
{
	public sealed class CData : Node
	{

		public CData(Node parent, string value = "")
			: base(parent)
		{
			Value = value;
		}

		public string Value { get; private set; }

		public override void ReadXml(XmlReader reader)
		{
			if (reader.NodeType == XmlNodeType.CDATA)
			{
				Value = reader.Value;
				Depth = reader.Depth;
			}
			else
			{
				throw new InvalidOperationException("Can not read node of type different than 'CDATA'");
			}
		}

		public override void WriteXml(XmlWriter writer)
		{
			writer.WriteCData(Value);
		}

		/// <summary>
		/// With an index the step counts CDATA siblings in child order, so in a parent holding
		/// Comment, CData, Text, CData the second CData yields "text()[2]".
		/// </summary>
		protected override string GetLocalXPath(bool includeIndex)
		{
			if (includeIndex)
			{
				var localXPath = GetLocalXPath(false);
				var siblings = Parent.Children.Where(p => p.NodeType == this.NodeType).Cast<CData>().Where(p => p.GetLocalXPath(false) == localXPath).ToList();				
				
				return string.Format("{0}[{1}]", localXPath, siblings.IndexOf(this) + 1);
			}
			// Without an index the local path is text(), so every CDATA sibling shares that
			// path and is numbered among all CDATA siblings.
			return "text()";
		}

		/// <summary>
		/// The value is compared using IgnoreCase and the whitespace option; an unhandled option
		/// value falls through and returns true, and a null argument throws ArgumentNullException.
		/// </summary>
		internal static bool Compare(CData node1, CData node2, CompareSettings settings)
		{
			if (node1 == null || node2 == null)
			{
				throw new ArgumentNullException("node");
			}
			var stringComparison = settings.IgnoreCase ? StringComparison.InvariantCultureIgnoreCase : StringComparison.InvariantCulture;

			switch (settings.WhitespaceOption)
			{
				case CompareSettings.WhitespaceCompareOptions.None:
					if (!node1.Value.Equals(node2.Value, stringComparison))
					{
						return false;
					}
					break;
				case CompareSettings.WhitespaceCompareOptions.Normalize:
					if (!node1.Value.ToNormalForm().Equals(node2.Value.ToNormalForm(), stringComparison))
					{
						return false;
					}
					break;
				case CompareSettings.WhitespaceCompareOptions.Strip:
					if (!node1.Value.Strip().Equals(node2.Value.Strip(), stringComparison))
					{
						return false;
					}
					break;
			}

			return true;
		}
	}
}
