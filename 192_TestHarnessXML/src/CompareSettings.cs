/*
 * Holds the options that steer an XML comparison: case, order, which node kinds to skip,
 * whitespace handling, and namespace and prefix checks. It also holds path-keyed lookups and an
 * exclusion list, which are copied in at construction and queried by exact path.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TestHarness.XML
{
	public sealed class CompareSettings
	{

		/// <summary>
		/// By default case is ignored in values but not in names, node and attribute order are
		/// ignored, processing instructions and comments are skipped, and whitespace is normalized.
		/// </summary>
		public CompareSettings(Dictionary<string, string> xKeys, List<string> xExclude, bool ignoreCase = true, bool ignoreCaseInNodeNames = false, bool ignoreNodesOrder = true, bool ignoreAttributesOrder = true, NodeType ignoreNodeTypes
			= (NodeType.ProcessingInstruction | NodeType.Comment), WhitespaceCompareOptions whitespaceOption = WhitespaceCompareOptions.Normalize, bool ignoreNamespace = false, bool ignorePrefixes = false)
		{

			IgnoreCase = ignoreCase;

			IgnoreCaseInNodeNames = ignoreCaseInNodeNames;

			IgnoreNodesOrder = ignoreNodesOrder;

			IgnoreAttributesOrder = ignoreAttributesOrder;

			IgnoreNodeTypes = ignoreNodeTypes;

			WhitespaceOption = whitespaceOption;

			IgnoreNamespace = ignoreNamespace;

			IgnorePrefixes = ignorePrefixes;

			// The caller's dictionary and list are copied, so later changes to them don't reach
			// these settings; a null argument leaves the copy empty.
			this.xKeys = new Dictionary<string, string>();

			this.xExclude = new List<string>();

			if (xKeys != null)
			{
				foreach (string key in xKeys.Keys)
				{
					this.xKeys.Add(key, xKeys[key]);
				}
			}

			if (xExclude != null)
			{
				foreach (string path in xExclude)
				{
					this.xExclude.Add(path);
				}
			}
		}
		public bool IgnoreCase { get; private set; }

		public bool IgnoreCaseInNodeNames { get; private set; }

		public bool IgnoreNodesOrder { get; private set; }

		public bool IgnoreAttributesOrder { get; private set; }

		public NodeType IgnoreNodeTypes { get; private set; }

		public WhitespaceCompareOptions WhitespaceOption { get; private set; }

		public bool IgnoreNamespace { get; private set; }

		public bool IgnorePrefixes { get; private set; }

		public enum WhitespaceCompareOptions
		{
			None,
			/// <summary>
			/// Multiple subsequent whitespaces are replaced with single ' ' character, new line characters are removed.
			/// </summary>
			Normalize,
			/// <summary>
			/// All whiteSpaces are removed from texts and before comparison.
			/// </summary>
			Strip
		}

		private Dictionary<string, string> xKeys;
		private List<string> xExclude;

		/// <summary>
		/// Matches only by exact, case-sensitive string equality against the listed paths.
		/// </summary>
		public bool Exclude(string xPath)
		{
			return xExclude.Contains(xPath);
		}

		/// <summary>
		/// Returns the value stored for exactly this path, or null when none is stored.
		/// </summary>
		public string GetKey(string xPath)
		{
			if (xKeys.ContainsKey(xPath))
			{
				return xKeys[xPath];
			}
			else
			{
				return null;
			}
		}
	}
}
