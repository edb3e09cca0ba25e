/*
 * Per-platen checks of whether one protein can be cooked by method or by type, plus a count of
 * free cells.
 */
using ZaldeVio.Plugin.SmartRouting.Model.Order;

namespace ZaldeVio.Plugin.SmartRouting.Helpers.AvailibilityHelper
{
    interface IPlatenAvailibility
    {
        bool CanCookProteinByMethod(Protein protein);
        bool CanCookProteinByType(Protein protein);
        bool CanCookProteinByType(string proteinType);
        int FreeCellCount();
    }
}
