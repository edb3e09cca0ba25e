/*
 * Marks the data invalid when its sale status says the current or the last sale was voided,
 * exposing a fixed message key.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Configurations;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View;
using ZaldeVio.Framework;
using System.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    public class OverringValidation : ValidationBase
    {
        public override string Message { get { return "MSG_OVERRING_VALIDATION"; } }

        public OverringValidation(IViewRootMap mapper)
        {
            var saleStatus = SaleStatus.SALE_STATUS_UNKNOWN;
            // Only the first saleStatus attribute counts; a missing or unparsable value makes
            // TryParse fail, which resets saleStatus to the enum's default value rather than
            // keeping the initial one.
            System.Enum.TryParse(
                mapper.Reduce(elements => elements.Select(c => c.GetAttribute("saleStatus")))
                        .FirstOrDefault(), out saleStatus);

            IsValid = saleStatus != SaleStatus.SALE_STATUS_CURRENT_SALE_VOIDED && saleStatus != SaleStatus.SALE_STATUS_LAST_SALE_VOIDED;
        }
    }
}
