using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;


namespace ZaldeVio.Contracts.TalvoNo.BeforeRoute
{
    /// <summary>
    /// Response from the before route hook
    /// </summary>
    [Serializable]
    [DataContract]
    public class BeforeRouteHookResponse
    {
        /// <summary>
        /// Gets or sets a value indicating whether to abort routing this order.
        /// </summary>
        /// <remarks>
        /// When true the rule or hook wants no further routing rules to affect this order; EG if this rule/hook applies 
        /// to all customers, then we should stop processing all the other rules.
        /// Common use is removing orders when they shouldn't have been routed. 
        /// </remarks>
        [DataMember]
        public bool Abort { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the production start time for this order should be reset.
        /// </summary>
        [DataMember]
        public bool ResetProductionStartTime { get; set; }

        /// <summary>
        /// Gets or sets the production status of the order.
        /// </summary>
        [DataMember]
        public ProductionOrderStatus? ProductionStatus { get; set; }

        /// <summary>
        /// Gets or sets the parameters to override before routing.
        /// </summary>
        [DataMember]
        public IDictionary<string, string> Parameters { get; set; }

        /// <summary>
        /// Gets or sets the filtered order items.
        /// </summary>
        [DataMember]
        public IList<ItemFilter> ItemFilters { get; set; }

        /// <summary>
        /// Gets or sets the destination queues.
        /// </summary>
        /// <value>
        /// The destination queues.
        /// </value>
        [DataMember]
        public IList<string> RoutedAreas { get; set; }
        /// <summary>
        /// Gets or sets the sub order ids.
        /// </summary>
        /// <value>
        /// The sub order ids.
        /// </value>
        [DataMember]
        public IList<int> SubOrderIds { get; set; }

        /// <summary>
        /// Gets or sets the lanrarel dress alerts.
        /// </summary>
        /// <value>
        /// The lanrarel dress alerts.
        /// </value>
        [DataMember]
        public IList<LanrarelDressAlert> LanrarelDressAlerts { get; set; }

        /// <summary>
        /// Gets or sets the log.
        /// </summary>
        /// <value>
        /// The log.
        /// </value>
        [DataMember]
        public String Log { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BeforeRouteHookResponse"/> class.
        /// </summary>
        public BeforeRouteHookResponse()
        {
            // Collections start empty so a rule can append to them straight away; an empty list
            // means nothing to apply, not an absent value.
            Parameters = new Dictionary<string, string>();
            ItemFilters = new List<ItemFilter>();
            RoutedAreas = new List<string>();
            SubOrderIds = new List<int>();
            // LanrarelDressAlerts alone starts null, so readers must tell "no alerts given" (null)
            // apart from an empty list. Setting it to a list here would change that meaning for
            // every consumer.
            LanrarelDressAlerts = null;
        }
    }

}
