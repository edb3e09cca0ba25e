/*
 * Six transfer types, numbered implicitly from TRANSFER at 0 to ADDITIONAL_FLOAT at 5.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
    public enum TransferType
    {
        TRANSFER,
        OTHER_RECEIPTS,
        OTHER_PAYMENT,
        REFUND,
        SPECIAL_RECEIPTS,
        ADDITIONAL_FLOAT
    }
}
