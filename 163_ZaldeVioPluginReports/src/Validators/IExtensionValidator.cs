namespace ZaldeVio.Plugin.Reports.Validators
{
	using System.Text.RegularExpressions;

	/// <summary>
	/// Represents a service for validate namespaces
	/// </summary>
	public interface IExtensionValidator
	{
		/// <summary>
		/// Validates the namespace.
		/// </summary>
		/// <param name="reportsNamespace">The reportsUpdates namespace.</param>
		/// <param name="nodeName">The Node Name</param>
		/// <param name="match">The match.</param>
		/// <returns>
		/// The validated result.
		/// </returns>
		bool IsValidNamespace(string reportsNamespace, string nodeName, out Match match);
	}
}
