namespace ZaldeVio.Plugin.Reports.Factories
{
	using System;
	using System.Collections.Generic;
	using Contracts.Reports;

	/// <summary>
	/// Represents a factory for reports
	/// </summary>
	public interface IReportFactory
	{
		/// <summary>
		/// Adds the reportsUpdates Extensions.
		/// </summary>
		/// <param name="reportsExtensions">The report extensions</param>
		/// <param name="importedReportsExtensions">The imported reportsUpdates extensions.</param>
		/// <param name="nodeName"></param>
		void AddReports(Dictionary<String, IReportsExtension> reportsExtensions, IReportsExtension[] importedReportsExtensions, string nodeName);
	}
}
