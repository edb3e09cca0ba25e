/*
 * Holds an XML comment as a tree node, read from an XmlReader on a comment, written back with
 * WriteComment, addressed as a numbered comment() step, and compared by value under a
 * CompareSettings.
 */
using System;
using System.Xml;
using System.Linq;

namespace TestHarness.XML
{
	/// <summary>
	/// Represents the XML comment node.
	/// </summary>
	public sealed class Comment : Node
	{
		public Comment(Node parent, string value = "")
			: base(parent)
		{
			Value = value;
		}

		/// <summary>
		/// Gets the text of the comment.
		/// </summary>
		public string Value { get; private set; }

		/// <summary>
		/// Throws unless the reader sits on a comment; Value is the comment text without its
		/// delimiters, as XmlReader reports it.
		/// </summary>
		public override void ReadXml(XmlReader reader)
		{
			if (reader.NodeType == XmlNodeType.Comment)
			{
				Value = reader.Value;

				Depth = reader.Depth;
			}
			else
			{
				throw new InvalidOperationException("Can not read node of type different than 'Comment'");
			}
		}

		public override void WriteXml(XmlWriter writer)
		{
			writer.WriteComment(Value);
		}

		/// <summary>
		/// The index counts comment siblings only, from 1 in child order, so the third comment
		/// among text and elements gives "comment()[3]".
		/// </summary>
		protected override string GetLocalXPath(bool includeIndex)
		{
			if (includeIndex)
			{
				var localXPath = GetLocalXPath(false);
				var siblings = Parent.Children.Where(p => p.NodeType == this.NodeType).Cast<Comment>().Where(p => p.GetLocalXPath(false) == localXPath).ToList();
				return string.Format("{0}[{1}]", localXPath, siblings.IndexOf(this) + 1);
			}
			return "comment()";
		}

		internal static bool Compare(Comment node1, Comment node2, CompareSettings settings)
		{
			if (node1 == null || node2 == null)
			{
				throw new ArgumentNullException("node");
			}

			var stringComparison = settings.IgnoreCase ? StringComparison.InvariantCultureIgnoreCase : StringComparison.InvariantCulture;

			// Whitespace handling is applied to both texts before the case rule is used; a value
			// outside the three handled options skips the check and yields true.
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
