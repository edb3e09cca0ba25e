/*
 * Lists fiscal failure reasons, and NoError, as the first member, is the default value 0.
 */
namespace ZaldeVio.Contracts.PosContracts.Fiscal
{
	public enum FiscalErrorCode
	{
		NoError,
		OrderNotFound,
		SaleWithoutItems,
		SaleWithoutTenders,
		ProductNotFound,
		ItemWithoutTaxInformation,
		DeviceReturnedError,
		Timeout,
		WaitProcessing,
		UnknownError,
		DeviceNotAvailable,
		UnexpectedError
	}
}
