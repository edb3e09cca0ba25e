namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public interface ICashDetailsMap : ICashOutSource, IDepositsSource, IFeesSource, IReductionSource, ITenderSource, ITransfersInSource, ITransfersOutSource, IVoidSource
	{
	}
}
