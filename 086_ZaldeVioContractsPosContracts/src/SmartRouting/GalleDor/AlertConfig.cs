/*
 * One alert setting: a key, a time, an adjustment to that time and the ingredient codes it covers.
 */
using System.Collections.Generic;

namespace ZaldeVio.Contracts.PosContracts.SmartRouting.GalleDor
{
    public class AlertConfig
    {
        public string Key { get; set; }
        public int Time { get; set; }
        public int Adjustment { get; set; }
        public IEnumerable<int> IngredientCodes { get; set; }
    }
}
