/*
 * Per-protein settings returned by GetLanrarelMonitorConfig: product code, name, cooking time with
 * its adjustment, and the AlertConfig entries for that protein.
 */
using System.Collections.Generic;

namespace ZaldeVio.Contracts.PosContracts.SmartRouting.GalleDor
{
    public class ProteinConfig
    {
       public int ProductCode { get; set; }

       public string Name { get; set; }

       public int CookingTime { get; set; }

       public int Adjustment { get; set; }

       public IEnumerable<AlertConfig> Alerts { get; set; }
    }
}
