/*
 * Read-only data a receipt line shows: texts, nesting level, upcharge, amount and hide flags, and
 * total price.
 */
namespace ZaldeVio.Extension.Reports.USReceiptReports.ViewModel.Receipt
{
    public interface IOrderItemViewModel
    {
        string Description { get; }
        string QuantityPromoDescription { get; }
        bool IsUpcharge { get; }
        int Level { get; }
        bool ShowAmount { get; }
        decimal TotalPrice { get; }
        bool Hide { get; }
    }
}
