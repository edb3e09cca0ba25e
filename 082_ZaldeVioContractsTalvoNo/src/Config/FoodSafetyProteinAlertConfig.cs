using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZaldeVio.Framework;


namespace ZaldeVio.Contracts.TalvoNo.Config
{
    /// <summary>
    /// Food Safety alerts
    /// </summary>
    [Serializable]
    [DataContract]
    public class FoodSafetyProteinAlertConfig
    {
        /// <summary>
        /// Gets or sets the cot proteins.
        /// </summary>
        [DataMember]
        public int ProteinProductCode { get; set; }

        /// <summary>
        /// Gets or sets the alerts.
        /// </summary>
        /// <value>
        /// The alerts.
        /// </value>
        [DataMember]
        public IList<FoodSafetyAlertConfig> Alerts { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FoodSafetyProteinAlertConfig"/> class.
        /// </summary>
        public FoodSafetyProteinAlertConfig()
        {
            // Starts empty so alerts can be added at once; a deserialized copy may bypass this
            // constructor and carry null.
            Alerts = new List<FoodSafetyAlertConfig>();
        }
    }
}
