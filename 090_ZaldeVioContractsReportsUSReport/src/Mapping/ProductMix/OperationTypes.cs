namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix
{
    /// <summary>
    /// Shared single instances of each standard operation type, for passing to name filters such as
    /// WhereTypeNameIn. Here PROMO and WASTE report a zero amount while MANAGER and CREW keep the
    /// base calculations, the reverse of UptOperationTypes.
    /// </summary>
    public static class OperationTypes
    {
        public static readonly OperationType SALE = new SaleOperationType();
        public static readonly OperationType REFUND = new RefundOperationType();
        public static readonly OperationType PROMO = new PromotionOperationType();
        public static readonly OperationType WASTE = new WasteOperationType();
        public static readonly OperationType DISCOUNT = new DiscountOperationType();
        public static readonly OperationType MANAGER = new ManagerOperationType();
        public static readonly OperationType CREW = new CrewOperationType();
    }
}
