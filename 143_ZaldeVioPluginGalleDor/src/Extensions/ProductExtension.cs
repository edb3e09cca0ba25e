/*
 * Picks a product's display name by a numeric option.
 */
using ZaldeVio.Contracts.PosContracts.ProductsDb;

namespace ZaldeVio.Plugin.GalleDor.Extensions
{
    public static class ProductExtension
    {
        /// <summary>
        /// 0 gives DtName, 1 gives ShortName, and any other value gives LongName.
        /// </summary>
        public static string GetName(this Product p, int option)
        {
            if (option == 0)
                return p.DtName;
            if (option == 1)
                return p.ShortName;
            return p.LongName;
        }
    }
}
