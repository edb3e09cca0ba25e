namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public interface ICashMap : IDepositSource, IFeeSource, ITaxSource
	{
	}
}
