namespace ZaldeVio.Contracts.ProductionPrioritization
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// This class is responsible to store information about an order route portion
    /// </summary>
    public class RouteInfo
    {
        /// <summary>
        /// Contain the name of the area where te order has been routed to
        /// </summary>
        public string RoutedTo
        {
            get;
            set;
        }

        /// <summary>
        /// Contains the list of the areas this order can be routed to
        /// </summary>
        public List<string> Areas
        {
            get;
            set;
        }

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="routedTo">Name of the area where the order is currently routed to</param>
        /// <param name="areas">List of the areas that are accepted to receive the order</param>
        public RouteInfo(string routedTo, string areas)
        {
            this.RoutedTo = routedTo;
            // Both ":" and "|" separate areas, and empty entries are dropped. For example,
            // "B:C||D" gives B, C and D.
            string[] areasToSearch = new[] { ":", "|" };
            this.Areas = areas.Split(areasToSearch, StringSplitOptions.RemoveEmptyEntries).ToList();
        }
    }
}
