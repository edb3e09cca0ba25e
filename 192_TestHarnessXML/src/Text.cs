/*
 * Holds a text node, read from an XmlReader on text, written back with WriteString, addressed by a
 * text() step only when its parent has several text children, and compared by value under a
 * CompareSettings.
 */
using System;
using System.Linq;

namespace TestHarness.XML
{
	/// <summary>
	/// Represents the textual content of an element or attribute.
	/// </summary>
	public sealed class Text : Node
	{
		public Text(Node parent, string value = "")
			: base(parent)
		{
			Value = value;
		}

		public string Value { get; private set; }

		public override void ReadXml(System.Xml.XmlReader reader)
		{
			if (reader.NodeType == System.Xml.XmlNodeType.Text)
			{
				Value = reader.Value;

				Depth = reader.Depth;
			}
			else
			{
				throw new InvalidOperationException("Can not read node of type different than 'Text'");
			}
		}

		public override void WriteXml(System.Xml.XmlWriter writer)
		{
			// WriteString escapes markup characters such as < and &, so the value goes out as
			// character data.
			writer.WriteString(Value);
		}

		protected override string GetLocalXPath(bool includeIndex)
		{
			// A lone text child gets null instead of a step; with two or more, the recursive call
			// below also passes this check and returns "text()".
			if (this.Parent.Children.Count(p=>p.NodeType == NodeType.Text) == 1)
			{
				return null;
			}

			if (includeIndex)
			{
				var localXPath = GetLocalXPath(false);
				// Numbering counts text siblings only, from 1, so the third of three text children
				// gives "text()[3]".
				var siblings = Parent.Children.Where(p=>p.NodeType == this.NodeType).Cast<Text>().Where(p => p.GetLocalXPath(false) == localXPath).ToList();
				return	string.Format("{0}[{1}]", localXPath, siblings.IndexOf(this) + 1);
			}
			return	"text()";
		}
				
		internal static bool Compare(Text node1, Text node2, CompareSettings settings)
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
