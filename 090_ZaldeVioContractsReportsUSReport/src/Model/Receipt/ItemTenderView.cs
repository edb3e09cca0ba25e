/*
 * Holds one tender line of a receipt as read-only values and hands its description and amount to
 * its TenderKind. The constructor copies Kind from the tender, so Kind and Type always agree.
 * GetDescription and GetAmount pass the view itself back to the tender, which may read Code,
 * SourceCode, OriginalDescription or Amount to choose its output.
 */
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    public class ItemTenderView
    {
        public int Code { get; }
        public int Kind { get; }
        public decimal Amount { get; }
        public string Category { get; }
        public string SelectedCurrency { get; }
        public string OriginalDescription { get; }
        public int Quantity { get; }
        public int SourceCode { get;  }

        public TenderKind Type { get; }

        public ItemTenderView(string selectedCurrency, int code, decimal value, TenderKind tender, string originalDescription, int quantity, int sourceCode, string category)
        {
            this.SelectedCurrency = selectedCurrency;
            this.Code = code;
            this.Kind = tender.Kind;
            this.Amount = value;
            this.Type = tender;
            this.OriginalDescription = originalDescription;
            this.Quantity = quantity;
            this.SourceCode = sourceCode;
            this.Category = category;
        }

    	public string GetDescription()
    	{
    		return Type.GetDescription(this);
    	}

        public decimal GetAmount()
        {
            return Type.GetAmount(this);
        }
    }

}
