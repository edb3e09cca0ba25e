namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
	/// <summary>
	/// A reduction of a mapper's elements, built by MapperExtension.Reduce&lt;T&gt;(mapper, ...).
	/// </summary>
	public interface IReduce
	{
	}
}
