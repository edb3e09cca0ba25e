/*
 * Hides an order when all of its items are products flagged not to trigger display, and records
 * that decision on the order itself. The code list is loaded from the products database on first
 * use. Once Start has subscribed, the list is reloaded on each ProductDbModified message.
 */
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.PosContracts.ProductsDb;
using ZaldeVio.Contracts.ORB.Filters;
using ZaldeVio.Contracts.ORB.Model;
using ZaldeVio.Contracts.PosContracts.Messages;
using ZaldeVio.Framework.InternalServices.PubSub;
using System.Collections.Generic;

namespace ZaldeVio.Plugin.ORB.Filters
{
    [Export(typeof(IOrbFilter))]
    public class TriggerDisplayOnOrb : OrbFilterBase
    {
        private IEnumerable<int> _productCodesThatCanNotBeDisplayed;
        private string _productsChangesTopic = "ProductDbModified";

        [Import]
        public IProductsDb ProductsDb { get; set; }
        [Import]
        public IMessageHub MessageHub { get; set; }

        public override void Start()
        {
            MessageHub.Subscribe<ProductDbModifiedMessage>(
                _productsChangesTopic,
                UpdateTriggerDisplayOnOrbList
            );
        }

        public override bool Filter(Order order)
        {
            if (_productCodesThatCanNotBeDisplayed == null)
            {
                _productCodesThatCanNotBeDisplayed = ProductsDb.GetProductCodesByTriggerDisplayOnOrb(false);
            }

            // Only items with positive quantity count. With codes {100}, items 100 (qty 1) and 200
            // (qty 0) hide the order, and adding item 300 (qty 1) shows it. An order with no
            // positive-quantity item is hidden, because All is true on an empty sequence.
            bool filter = order
                .Items
                .Where(e => e.Quantity > 0)
                .All(
                    e =>
                        _productCodesThatCanNotBeDisplayed.Contains(e.Code)
                );

            // The result is stored on the order, where DefaultFilters reads ShouldDisplayOnOrb.
            order.ShouldDisplayOnOrb = !filter;

            return order.ShouldDisplayOnOrb;
        }

        private void UpdateTriggerDisplayOnOrbList(ProductDbModifiedMessage message)
        {
            _productCodesThatCanNotBeDisplayed = ProductsDb.GetProductCodesByTriggerDisplayOnOrb(false);
        }
    }
}
