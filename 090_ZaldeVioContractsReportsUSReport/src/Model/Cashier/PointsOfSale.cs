/*
 * Lists points of sale from a POS map, skipping entries whose status equals PosStatus.CLOSED.
 * PointsOfSaleReduce turns the rest into a sequence of PointsOfSaleItem.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Transfer;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier {
    public class PointsOfSale {
        public IEnumerable<PointsOfSaleItem> Values {
            get;
        }

        public PointsOfSale (IPosMap mapper) {
            // Values holds the sequence the reduce returns, and this assignment does not copy it.
            Values = mapper.WhereStatusNotEquals (PosStatus.CLOSED)
                .Reduce<PointsOfSaleReduce> ().Value;
        }
    }
}
