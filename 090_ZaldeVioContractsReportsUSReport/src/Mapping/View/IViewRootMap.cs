namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View
{
	public interface IViewRootMap : ICashlessSource, ICustomInfoSource, IDepositSource, IFeeSource, IFiscalInformationSource, IItemTenderViewSource, IItemViewSource, IOffersSource, IPromotionsSource, IReductionSource, ISavingsSource, ITaxItemSource, IViewTimesSource
	{
	}
}
