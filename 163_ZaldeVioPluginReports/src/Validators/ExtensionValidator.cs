namespace ZaldeVio.Plugin.Reports.Validators
{
	using System.ComponentModel.Composition;
	using System.Text.RegularExpressions;
	using Framework.Logging;

	/// <summary>
	/// Represents a service for validating namespaces
	/// </summary>
	[Export(typeof(IExtensionValidator))]
	public class ExtensionValidator : IExtensionValidator
	{
		/// <summary>
		/// Group 2 is the scope (one or two segments), group 3 the report class. For example
		/// "ZaldeVio.Extension.Reports.Sales.Monthly" gives "Sales" and "Monthly".
		/// </summary>
		private const string RegexNamespaceExpected =
			@"^(ZaldeVio\.Extension\.Reports\.)(\w+|\w+\.\w+)\.(\w+)$";

		private const RegexOptions RegexDefaultOptions = RegexOptions.IgnoreCase
			                                                 | RegexOptions.Compiled;

		/// <summary>
		/// Gets or sets the logger.
		/// </summary>
		/// <value>The log.</value>
		[Import]
		public ILogger Logger { get; set; }

		/// <summary>
		/// Built once per validator instance and reused for every imported extension.
		/// </summary>
		private readonly Regex _extensionRegex =
			new Regex(RegexNamespaceExpected, RegexDefaultOptions);

		/// <summary>
		/// Validates the namespace.
		/// </summary>
		/// <param name="reportsNamespace">The reports namespace.</param>
		/// <param name="nodeName"></param>
		/// <param name="match">match.</param>
		/// <returns>
		/// The validated result.
		/// </returns>
		public bool IsValidNamespace(string reportsNamespace, string nodeName, out Match match)
		{
			match = _extensionRegex.Match(reportsNamespace);

			if (match.Success)
			{
				return true;
			}

			// Non-matching types are logged as warnings and skipped; the match is still returned
			// through the out parameter even on failure.
			Logger.Write(Logs.IgnoringExtension, nodeName, reportsNamespace);

			return false;
		}
	}
}
