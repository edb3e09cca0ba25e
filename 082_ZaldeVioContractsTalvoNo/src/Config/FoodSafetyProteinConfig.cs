using System;
using System.Runtime.Serialization;
using ZaldeVio.Framework;


namespace ZaldeVio.Contracts.TalvoNo.Config
{
    /// <summary>
    /// Food Safety Protein Config
    /// </summary>
    [Serializable]
    [DataContract]
    public class FoodSafetyProteinConfig
    {
        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>
        /// The code.
        /// </value>
        [DataMember]
        public int ProductCode { get; set; }

        /// <summary>
        /// Gets or sets the cooking time.
        /// </summary>
        /// <value>
        /// The cooking time.
        /// </value>
        [DataMember]
        public int CookingTime { get; set; }

        /// <summary>
        /// Gets or sets the adjustment.
        /// </summary>
        /// <value>
        /// The adjustment.
        /// </value>
        [DataMember]
        public int Adjustment { get; set; }

        /// <summary>
        /// Gets the current cooking time.
        /// </summary>
        /// <value>
        /// The current cooking time.
        /// </value>
        [DataMember]
        public int CurrentCookingTime
        {
            // Derived on every read, never stored; e.g. CookingTime 90 and Adjustment -5 give 85.
            // The sum is unchecked, so values near int limits wrap. With an empty setter, a value
            // arriving over the wire is discarded and cannot be assigned back.
            get { return CookingTime + Adjustment; }
            private set { }
        }
    }
}
