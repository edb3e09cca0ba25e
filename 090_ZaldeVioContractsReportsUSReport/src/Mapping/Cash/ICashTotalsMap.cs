namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public interface ICashTotalsMap : ICashSource, IDepositSource, IFeeSource, INonProductSalesSource
	{
	}
}
