using System;

using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.PosContracts.Messages
{
    /// <summary>
    /// A message notifying that a restaurant_business_day has been modified.
    /// </summary>
    [Serializable]
    public class RestaurantBusinessDayModifiedMessage : MessageBase
    {
        /// <summary>
        /// The state is a free string and is not validated.
        /// </summary>
        public DateTime BusinessDay { get; set; }
        public string State { get; set; }
        /// <summary>
        /// A message description.
        /// </summary>
        public static readonly string DefaultTopic = "RestaurantBusinessDayModified";

        /// <summary>
        /// Initializes a new instance of the <see cref="RestaurantBusinessDayModifiedMessage"/> class.
        /// </summary>
        public RestaurantBusinessDayModifiedMessage(DateTime businessDay, string state) : base(DefaultTopic)
        {
            BusinessDay = businessDay;
            State = state;
        }
    }
}
