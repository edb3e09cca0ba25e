/*
 * Pairs a text with a sequence of image strings; Images starts empty so it can be enumerated
 * before being set.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZaldeVio.Contracts.ALRIDEX.Model.Orders
{
    public class OrderMultipleSide
    {
        public OrderMultipleSide() => Images = Enumerable.Empty<string>();
        public string Text { get; set; }
        public IEnumerable<string> Images { get; set; }
    }
}
