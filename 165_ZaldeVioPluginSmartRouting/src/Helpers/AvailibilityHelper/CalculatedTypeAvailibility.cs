/*
 * Keeps a map from a string key to an integer count, which starts out empty.
 */
using System.Collections.Generic;

namespace ZaldeVio.Plugin.SmartRouting.Helpers.AvailibilityHelper
{
    internal class CalculatedTypeAvailibility
    {
        public Dictionary<string, int> TypeSpecificRelativeProteinCount = new Dictionary<string, int>();
    }
}
