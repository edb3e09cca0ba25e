/*
 * Food-safety settings passed to SetLanrarelMonitorConfig: a cooking time per protein product and,
 * for each protein, a list of keyed alerts. Each time has an adjustment, and the Current
 * properties expose the sum of the two.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.PosContracts.SmartRouting.GalleDor
{
    public class FoodSafetyConfig
    {
        /// <summary>
        /// Both lists start empty, so a new config can be filled without null checks.
        /// </summary>
        public FoodSafetyConfig()
        {
            ProteinAlerts = new List<FoodSafetyProteinAlertConfig>();
            Proteins = new List<FoodSafetyProteinConfig>();
        }

        [DataMember]
        public IList<FoodSafetyProteinConfig> Proteins { get; set; }
        [DataMember]
        public IList<FoodSafetyProteinAlertConfig> ProteinAlerts { get; set; }
    }

    [System.Serializable]
    [System.Runtime.Serialization.DataContract]
    public class FoodSafetyProteinConfig
    {
        [System.Runtime.Serialization.DataMember]
        public int ProductCode { get; set; }
        
        [System.Runtime.Serialization.DataMember]
        public int CookingTime { get; set; }

        [System.Runtime.Serialization.DataMember]
        public int Adjustment { get; set; }

        /// <summary>
        /// Computed as CookingTime plus Adjustment; for example, 300 and -20 give 280. It is
        /// serialized for readers, and the empty setter discards any incoming value, so it always
        /// reflects the two stored fields.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int CurrentCookingTime { get { return this.CookingTime + this.Adjustment; } private set { } }
    }

    [System.Serializable]
    [System.Runtime.Serialization.DataContract]
    public class FoodSafetyProteinAlertConfig
    {
        public FoodSafetyProteinAlertConfig()
        {
            Alerts = new List<FoodSafetyAlertConfig>();
        }

        [System.Runtime.Serialization.DataMember]
        public int ProteinProductCode { get; set; }

        [System.Runtime.Serialization.DataMember]
        public IList<FoodSafetyAlertConfig> Alerts { get; set; }
    }

    [System.Serializable]
    [System.Runtime.Serialization.DataContract]
    public class FoodSafetyAlertConfig
    {
        [System.Runtime.Serialization.DataMember]
        public string Key { get; set; }

        [System.Runtime.Serialization.DataMember]
        public int Time { get; set; }

        [System.Runtime.Serialization.DataMember]
        public int Adjustment { get; set; }
        /// <summary>
        /// Follows the same rule as CurrentCookingTime: Time 60 with Adjustment 15 gives 75, and
        /// assigned values are ignored.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int CurrentTime { get { return this.Time + this.Adjustment; } private set { } }

    }

}
