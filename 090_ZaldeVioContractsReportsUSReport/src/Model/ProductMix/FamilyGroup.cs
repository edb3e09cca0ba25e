/*
 * Holds one family group's products plus a Total product whose sold, amount, percent, promotion,
 * waste and used figures are sums over them.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.ProductMix
{
    using System.Collections.Generic;
    using System.Linq;

    public class FamilyGroup
    {
        public IEnumerable<Product> Products { get; set; }

        public Product Total { get; set; }

        public FamilyGroup(int groupCode, IEnumerable<Product> productItems)
        {
            this.Products = productItems;
            decimal amount = this.Products.Sum(c => c.Amount);
            int sold = this.Products.Sum(c => c.Sold);
            decimal totalPercent = this.Products.Sum(c => c.TotalPercent);
            int promotions = this.Products.Sum(c => c.Promotion);
            int waste = this.Products.Sum(c => c.Waste);
            int used = this.Products.Sum(c => c.Used);

            // The group code serves as both id and name, so 12 becomes ProductInfo(12, "12");
            // Products is enumerated once per sum above, so a deferred source is run six times.
            this.Total = new Product(new ProductInfo(groupCode, groupCode.ToString()), sold, amount, totalPercent, promotions, waste, used);
        }
    }
}
