/*
 * Splits the reduced points of sale by whether each one can open or close, and uses them together
 * with the day's status to work out which ones may be acted on now.
 */
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.OpenClose.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.OpenClose
{
    public class PointsOfSale
    {
        public IEnumerable<PointOfSaleItem> CanOpenClosePos { get; }

        public IEnumerable<PointOfSaleItem> CannotOpenClosePos { get; }

        public bool IsAllOpenClose { get; }

        public bool IsAllOpened { get; }

        public PointsOfSale(ICustomDataMap mapper, OpeningCloseStatus openingCloseStatus)
        {
            var pointsOfSale = mapper.Reduce<PointsOfSaleReduce>().Value;

            // Where is deferred, so this filter runs again each time the property is enumerated.
            CannotOpenClosePos = pointsOfSale.Where(x => x.CanOpenClose == false);

            // With NumberOfPos at 0, both flags keep their false default, so CanOpenClosePos can
            // fill only on a forced open day that CanOpenClose allows.
            if (openingCloseStatus.NumberOfPos > 0)
            {
                IsAllOpenClose = true;
                IsAllOpened = true;
                foreach (var item in pointsOfSale)
                {
                    if (item.CanOpenClose == false) IsAllOpenClose = false;
                    // The && terms bind first. IsAllOpened is cleared by a state other than
                    // Opened, Detached or Logged, or by any reason other than the shared
                    // UNDETERMINED instance, and a null reason clears it too.
                    if (!item.State.Equals("Opened") && !item.State.Equals("Detached") && !item.State.Equals("Logged") || !Equals(item.Reason, Reason.UNDETERMINED)) IsAllOpened = false;
                }
            }

            CanOpenClosePos = Enumerable.Empty<PointOfSaleItem>();
            if (openingCloseStatus.IsOpenDay)
            {
                if (IsAllOpened || (openingCloseStatus.CanOpenClose && openingCloseStatus.IsForced))
                {
                    CanOpenClosePos = pointsOfSale.Where(x => x.CanOpenClose);
                }
            }
        }
    }
}
