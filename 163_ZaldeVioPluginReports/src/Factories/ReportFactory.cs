namespace ZaldeVio.Plugin.Reports.Factories
{
	using Contracts.Reports;
	using Framework;
	using Framework.Logging;
	using Validators;
	using System.Collections.Generic;
	using System.ComponentModel.Composition;

	/// <summary>
	/// Represents an implementation of <see cref="IReportFactory" />
	/// </summary>
	[Export(typeof(IReportFactory))]
	public class ReportFactory : IReportFactory
	{
		/// <summary>
		/// Gets or sets the logger.
		/// </summary>
		/// <value>The logger.</value>
		[Import]
		public ILogger Logger { get; set; }

		/// <summary>
		/// Supplies the namespace check that decides which imported extensions are registered.
		/// </summary>
		[Import] public IExtensionValidator ExtensionValidator { get; set; }

		/// <summary>
		/// Adds the reportsUpdates Extensions.
		/// </summary>
		/// <param name="reportsExtensions">The report extensions</param>
		/// <param name="importedReportsExtensions">The imported reportsUpdates extensions.</param>
		/// <param name="nodeName"></param>
		public void AddReports(Dictionary<string, IReportsExtension> reportsExtensions, IReportsExtension[] importedReportsExtensions, string nodeName)
		{
			importedReportsExtensions.Each(
				reportsExtension =>
					{
						// ToString on a Type gives its full name, so the pattern is checked
						// against namespace plus class name.
						var reportsNamespace = reportsExtension.GetType().ToString();

						if (!ExtensionValidator.IsValidNamespace(reportsNamespace, nodeName, out var match))
						{
							return;
						}

						// With a two-segment scope such as "A.B.Report", group 2 is "A.B" and the
						// key becomes "A.B.Report".
						var scopeName = match.Groups[2].Value;

						var reportName = match.Groups[3].Value;

						var realReport = "{0}.{1}".Fmt(scopeName, reportName);

						// Dictionary.Add throws on a duplicate key, so two extensions that map to
						// the same scope and report stop loading in OnLoad.
						reportsExtensions.Add(realReport, reportsExtension);
					});
		}
	}
}
