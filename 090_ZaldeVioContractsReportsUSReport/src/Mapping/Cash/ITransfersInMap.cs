namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public interface ITransfersInMap : ITransferSource
	{
	}
}
