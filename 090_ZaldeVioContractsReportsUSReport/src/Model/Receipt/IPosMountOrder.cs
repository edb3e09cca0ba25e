/*
 * Contract that returns an order number string from four strings and a flag for showing the
 * recaller id.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
	public interface IPosMountOrder
	{
		string GetOrderNumber(string order, string major, string minor, string tenderPOS, bool showRecallerId);
	}
}
