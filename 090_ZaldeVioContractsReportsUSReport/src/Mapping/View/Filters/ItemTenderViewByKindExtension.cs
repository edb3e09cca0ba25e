/*
 * Extensions that wrap a tender-view chain in ItemTenderViewByKindFilter with the given tender
 * kinds. The boolean passed is true for WhereKindIn and false for WhereKindNotIn, and that flag is
 * the only difference between the two.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View.Filters
{
    using Model.Receipt;

    public static class ItemTenderViewByKindExtension
    {
        public static IItemTenderViewMap WhereKindIn(this IItemTenderViewMap mapper, params TenderKind[] tenders)
        {
            return new ItemTenderViewByKindFilter(mapper, tenders, true);
        }

        public static IItemTenderViewMap WhereKindNotIn(this IItemTenderViewMap mapper, params TenderKind[] tenders)
        {
            return new ItemTenderViewByKindFilter(mapper, tenders, false);
        }
    }
}
