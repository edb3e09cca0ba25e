/*
 * Takes the name, segment and protein type for a product code, with fallbacks when product data is
 * missing.
 */
using ZaldeVio.Contracts.PosContracts.ProductsDb;
using ZaldeVio.Plugin.GalleDor.Extensions;

namespace ZaldeVio.Plugin.GalleDor.Model
{
    public class ProteinProductInformation
    {
        public int ProductCode { get; set; }
        public string Name { get; set; }
        public string Segment { get; set; }
        public string ProteinType { get; set; }

        public ProteinProductInformation(int productCode, Product product, int productNameType)
        {
            ProductCode = productCode;
            // Without a product, the code itself is used as the name, so 1234 becomes "1234".
            Name = product != null ? product.GetName(productNameType) : ProductCode.ToString();
            // Both values stay null when the product or its smart routing list is absent.
            ProteinType = product?.SmartRoutingList?.ProteinType;
            Segment = product?.SmartRoutingList?.Segment;
        }
    }
}
