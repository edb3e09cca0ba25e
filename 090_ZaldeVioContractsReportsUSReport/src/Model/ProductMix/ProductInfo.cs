/*
 * Immutable pairing of a product id with its name; the struct's default has id 0 and a null name.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.ProductMix
{
    public struct ProductInfo
    {
        public int Id { get; }

        public string Name { get; }

        public ProductInfo(int id, string name)
        {
            this.Id = id;
            this.Name = name;
        }
    }
}
