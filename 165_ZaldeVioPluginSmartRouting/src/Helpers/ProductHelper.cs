/*
 * Answers product questions by product code. Each code-based method asks the imported
 * products-database wrapper for the product again, with nothing cached, and reads a field from the
 * product or from its SmartRoutingList. When the product or that list is missing, the method
 * returns a default instead: false, zero, null, a new empty list, or the PartialOrGame class. Only
 * TryGetProduct logs a miss, and IsLanrarelProduct logs one through it. The other lookups stay
 * silent.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.PosContracts.ProductsDb;
using ZaldeVio.Contracts.PosContracts.ProductsDb.Lanrarel;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.SmartRouting.Wrappers;

namespace ZaldeVio.Plugin.SmartRouting.Helpers
{
    [Export(typeof (IProductHelper))]
    public class ProductHelper : IProductHelper
    {
        [Import]
        public ILogger Logger { get; set; }
        [Import]
        public IProductsDbWrapper ProductsDbWrapper { get; set; }

        /// <summary>
        /// Starting with EmptyLogger lets Logger.Write run before MEF fills the imported Logger
        /// property, or when no logger is exported.
        /// </summary>
        public ProductHelper()
        {
            Logger = EmptyLogger.Instance;
        }

        public bool HasAnyProduct()
        {
            return (ProductsDbWrapper.HasAnyProduct());
        }

        /// <summary>
        /// On a miss, product is left null and the code is logged before the method returns false.
        /// </summary>
        public bool TryGetProduct(int productCode, out Product product)
        {
            product = ProductsDbWrapper.GetProduct(productCode);
            if (product == null)
            {
                Logger.Write(Logs.ProductNotFound, productCode);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the wrapper directly rather than TryGetProduct, so an unknown code writes no log
        /// entry.
        /// </summary>
        public bool HasProduct(int productCode)
        {
            return ProductsDbWrapper.GetProduct(productCode) != null;
        }

        public bool IsLanrarelProduct(int productCode)
        {
            Product product;
            if (TryGetProduct(productCode, out product))
            {
                // A product with no SmartRoutingList counts as not a LANRAREL product.
                return product.SmartRoutingList != null && product.SmartRoutingList.IsLanrarelProduct;
            }
            return false;
        }

        /// <summary>
        /// Unlike IsLanrarelProduct, this calls the wrapper directly, so a missing product returns
        /// false without logging.
        /// </summary>
        public bool IsProtein(int productCode)
        {
            var product = ProductsDbWrapper.GetProduct(productCode);
            return product?.SmartRoutingList != null && product.SmartRoutingList.IsProtein;
        }

        public string GetFamilyGroup(int productCode)
        {
            return ProductsDbWrapper.GetProduct(productCode)?.FamilyGroup;
        }

        /// <summary>
        /// An unknown code gets a fresh empty list on each call. For a known product,
        /// CompositionList is returned as it is, and it is not checked for null.
        /// </summary>
        public IList<ProductDbComponent> GetCompositionList(int productCode)
        {
            var product = ProductsDbWrapper.GetProduct(productCode);
            if (product != null)
            {
                return product.CompositionList;
            }
            IList<ProductDbComponent> empty = new List<ProductDbComponent>();
            return empty;
        }


        /// <summary>
        /// Same pattern as GetCompositionList, applied to CommentsList.
        /// </summary>
        public IList<ProductDbComponent> GetCommentList(int productCode)
        {
            var product = ProductsDbWrapper.GetProduct(productCode);
            if (product != null)
            {
                return product.CommentsList;
            }
            IList<ProductDbComponent> empty = new List<ProductDbComponent>();
            return empty;
        }

        /// <summary>
        /// Same pattern as GetCompositionList, applied to CanAddsList.
        /// </summary>
        public IList<ProductDbComponent> GetCanAddsList(int productCode)
        {
            var product = ProductsDbWrapper.GetProduct(productCode);
            if (product != null)
            {
                return product.CanAddsList;
            }
            IList<ProductDbComponent> empty = new List<ProductDbComponent>();
            return empty;
        }

        public int GetCookTime(int productCode)
        {
            var product = ProductsDbWrapper.GetProduct(productCode);
            if (product?.SmartRoutingList != null)
            {
                // Like IsProtein, this checks SmartRoutingList for null, so a known product
                // without one returns zero, as an unknown code does.
                return product.SmartRoutingList.CookTime;
            }
            return 0;
        }

        /// <summary>
        /// A missing product and a product without SmartRoutingList both return zero.
        /// </summary>
        public int GetDressPrepTime(int productCode)
        {
            var product = ProductsDbWrapper.GetProduct(productCode);
            if (product?.SmartRoutingList != null)
            {
                return product.SmartRoutingList.DressPrepTime;
            }
            return 0;
        }

        public ProductDbClass GetProductClass(int productCode)
        {
            var product = ProductsDbWrapper.GetProduct(productCode);
            if (product != null)
            {
                return product.ProductClass;
            }
            // An unknown code falls back to PartialOrGame, so IsValueMealOrChoice returns false
            // for it.
            return ProductDbClass.PartialOrGame;
        }

        public IList<Product> GetAllProteins()
        {
            return ProductsDbWrapper.GetAllProteins();
        }

        /// <summary>
        /// Returns null when the code is unknown or the product has no SmartRoutingList.
        /// </summary>
        public string GetProteinSegment(int code)
        {
            var product = ProductsDbWrapper.GetProduct(code);
            if (product?.SmartRoutingList != null)
            {
                return product.SmartRoutingList.Segment;
            }
            return null;
        }

        public List<LanrarelAlert> GetSmartRoutingAlerts(int code)
        {
            var product = ProductsDbWrapper.GetProduct(code);
            // Both the product and its SmartRoutingList are null-checked; either missing gives
            // an empty list.
            if (product?.SmartRoutingList?.SmartRoutingAlerts != null)
            {
                // ToList builds a new list, so callers can add or remove alerts without changing
                // the product's collection.
                return product.SmartRoutingList.SmartRoutingAlerts.ToList();
            }
            return new List<LanrarelAlert>();
        }

        /// <summary>
        /// Returns null when the product or its SmartRoutingList is missing, as GetProteinSegment
        /// does.
        /// </summary>
        public string GetLanrarelIngredientGroup(int code)
        {
            var product = ProductsDbWrapper.GetProduct(code);
            if (product?.SmartRoutingList != null)
            {
                return product.SmartRoutingList.IngredientGroup;
            }
            return null;
        }

        /// <summary>
        /// The product is looked up once, through GetProductClass. An unknown code gets the
        /// PartialOrGame default, which matches neither value-meal class.
        /// </summary>
        public bool IsValueMealOrChoice(int code)
        {
            var productClass = GetProductClass(code);
            return productClass == ProductDbClass.ValueMealCombo || productClass == ProductDbClass.ValueMealChoice;
        }

        /// <summary>
        /// Returns the SmartRoutingList ProteinType as stored. A missing product or a missing
        /// SmartRoutingList gives null.
        /// </summary>
        public string GetProteinProteinType(int code)
        {
            var product = ProductsDbWrapper.GetProduct(code);
            if (product?.SmartRoutingList != null)
            {
                return product.SmartRoutingList.ProteinType;
            }
            return null;
        }
    }
}
