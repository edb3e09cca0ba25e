/*
 * Sale status codes: CURRENT is 0x0800 (2048), and LAST is 0x100 << 4, which is 0x1000 (4096).
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public enum SaleStatus
    {
        SALE_STATUS_UNKNOWN = 0,
        SALE_STATUS_CURRENT_SALE_VOIDED = 0x0800,
        SALE_STATUS_LAST_SALE_VOIDED = 0X100 << 4,
    }
}
