/*
 * Checks against the whole monitor whether a list of proteins can be cooked by type or by cooking
 * method, and gives a relative protein count.
 */
using System.Collections.Generic;
using ZaldeVio.Plugin.SmartRouting.Model.Order;

namespace ZaldeVio.Plugin.SmartRouting.Helpers.AvailibilityHelper
{
    public interface IMonitorAvailibility
    {
        bool CanCookAllProteins(List<Protein> proteins);
        bool CanCookAllProteinsByMethod(List<Protein> proteins);
        int GetRelativeProteinCount(List<Protein> proteins);
    }
}
