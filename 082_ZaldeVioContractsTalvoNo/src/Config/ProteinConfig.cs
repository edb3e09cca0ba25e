using System.Collections.Generic;


namespace ZaldeVio.Contracts.TalvoNo.Config
{
    /// <summary>
    /// Plain class with no contract attributes; the same cooking-time pair as
    /// FoodSafetyProteinConfig plus a name and alerts.
    /// </summary>
    public class ProteinConfig
    {
        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>
        /// The code.
        /// </value>
        public int ProductCode { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the cooking time.
        /// </summary>
        /// <value>
        /// The cooking time.
        /// </value>
        public int CookingTime { get; set; }

        /// <summary>
        /// Gets or sets the adjustment.
        /// </summary>
        /// <value>
        /// The adjustment.
        /// </value>
        public int Adjustment { get; set; }

        /// <summary>
        /// Gets or sets the alerts.
        /// </summary>
        /// <value>
        /// The alerts.
        /// </value>
        public IEnumerable<AlertConfig> Alerts { get; set; }

        /// <summary>
        /// Gets the current cooking time.
        /// </summary>
        /// <value>
        /// The current cooking time.
        /// </value>
        public int CurrentCookingTime
        {
            // Same derivation as FoodSafetyProteinConfig: CookingTime 120 plus Adjustment 10 gives
            // 120+10 = 130. Alerts may be null, since nothing here sets it.
            get { return CookingTime + Adjustment; }
        }
    }
}
