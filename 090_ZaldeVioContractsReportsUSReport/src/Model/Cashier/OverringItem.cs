/*
 * Value type carrying one overring result: the overring item, its takeout item and two counts, all
 * set by the constructor.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier {
    public struct OverringItem {
        public Item Overring {
            get;
            private set;
        }

        public Item Takeout {
            get;
            private set;
        }

        /// <summary>
        /// Setters are private, so after construction only members of this struct can change these
        /// values; Overrings copies them out once.
        /// </summary>
        public int TotalCount {
            get;
            private set;
        }

        public int EatinTotalCount {
            get;
            private set;
        }

        public OverringItem (Item overring, Item overringTakeout, int overringTotalCount, int overringEatinTotalCount) {
            Overring = overring;
            Takeout = overringTakeout;
            TotalCount = overringTotalCount;
            EatinTotalCount = overringEatinTotalCount;
        }
    }
}
