using System;
using System.Collections.Generic;

namespace ZaldeVio.Plugin.PromotionEngine
{
    /// <summary>
    ///     DTO for the promotions already notified.
    /// </summary>
    public class PromotionsEndedNotified
    {
        /// <summary>
        ///     Creates a new instance of this class.
        /// </summary>
        public PromotionsEndedNotified()
        {
            //create default set of ids notified
            IdsNotified = new HashSet<long>();
        }

        /// <summary>
        ///     Gets or sets the date of the last notification.
        /// </summary>
        public DateTime Date { get; set; }
        
        /// <summary>
        ///     Gets or sets the collection of ids already notified.
        /// </summary>
        public ISet<long> IdsNotified { get; set; }

        /// <summary>
        ///     Gets the id of the single document stored in the database.
        /// </summary>
        public static readonly string DocumentId = "PromotionsEndedNotified/Instance";
    }
}
