/*
 * Loads store settings and the product catalog from three XML files in the system data folder, and
 * holds each result in a resettable lazy value. Load rebuilds the store data first and the
 * products second, because building products reads StoreDb's locale to pick localized names. It
 * then raises Loaded with both results. Each file read yields either an element or an exception. A
 * failure is logged at debug level and replaced by a default StoreDb, or by a null element passed
 * to the conversion helpers, instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ZaldeVio.Contracts.PosContracts.ProductsDb;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.ProductsDb.Extensions;
using ZaldeVio.Plugin.ProductsDb.Extensions.Model;
using ZaldeVio.Plugin.ProductsDb.Functional;
using ZaldeVio.Plugin.ProductsDb.Globalization;
using ZaldeVio.Plugin.ProductsDb.IO;
using ZaldeVio.Plugin.ProductsDb.Threading;

namespace ZaldeVio.Plugin.ProductsDb.Model
{
    /// <summary>
    /// Store database loader.
    /// </summary>
    [Export(typeof(ILoader))]
    public class ProductDbXmlLoader : ILoader
    {
        /// <summary>
        /// These file names are combined with the data folder into full paths, and the bare names
        /// also appear in the failure log messages.
        /// </summary>
        private const string StoreDbFileName = "store-db.xml";
        private const string NamesDbFileName = "names-db.xml";
        private const string ProductDbFileName = "product-db.xml";

        private readonly Lazy<string> _lazyStoreDbFileName;
        private readonly Lazy<string> _lazyNamesDbFilePath;
        private readonly Lazy<string> _lazyProductsDbFilePath;

        private readonly ResettableLazy<StoreDb> _lazyStoreDb;
        private readonly ResettableLazy<IEnumerable<Product>> _lazyProducts;

        /// <summary>
        /// Gets or sets the logger.
        /// </summary>
        [Import]
        public ILogger Logger { get; set; } = EmptyLogger.Instance;

        public ProductDbXmlLoader()
        {
            {
                // The data folder is looked up on first path access, not during construction,
                // because MEF sets imported properties such as SystemProperties only after the
                // constructor runs. All three paths share this single lookup.
                var lazyDataFolder = new Lazy<string>(() => SystemProperties.Get(DefaultSystemProperties.DataFolder));

                _lazyStoreDbFileName = new Lazy<string>(() => Path.Combine(lazyDataFolder.Value, StoreDbFileName));
                _lazyNamesDbFilePath = new Lazy<string>(() => Path.Combine(lazyDataFolder.Value, NamesDbFileName));
                _lazyProductsDbFilePath = new Lazy<string>(() => Path.Combine(lazyDataFolder.Value, ProductDbFileName));
            }

            // The factories are bound here but run only on the first Value read or on Load.
            _lazyStoreDb = new ResettableLazy<StoreDb>(GetStoreDb);
            _lazyProducts = new ResettableLazy<IEnumerable<Product>>(GetProducts);
        }

        public event EventHandler<LoadedEventArgs> Loaded;

        public StoreDb StoreDb => _lazyStoreDb.Value;

        public IEnumerable<Product> Products => _lazyProducts.Value;

        [Import]
        public IFile File { get; set; }

        [Import]
        public ISystemProperties SystemProperties { get; set; }

        private string StoreDbFilePath => _lazyStoreDbFileName.Value;

        private string NamesDbFilePath => _lazyNamesDbFilePath.Value;

        private string ProductsDbFilePath => _lazyProductsDbFilePath.Value;

        public void Load()
        {
            // The store data must be rebuilt before the products, because GetProducts reads
            // StoreDb.Locale, which would otherwise still come from the previous load.
            var storeDb = _lazyStoreDb.Reinitialize();
            var products = _lazyProducts.Reinitialize();

            // Handlers receive the same instances that are now cached in the lazy values.
            Loaded?.Invoke(this, new LoadedEventArgs { StoreDb = storeDb, Products = products });
        }

        private StoreDb GetStoreDb()
        {
            Either<System.Xml.Linq.XElement, Exception> either = File.TryReadAsXml(StoreDbFilePath);

            return either.Match(
                document =>
                {
                    // A file that reads successfully but has no StoreDB child still produces a
                    // default StoreDb.
                    System.Xml.Linq.XElement storeDb = document.Element("StoreDB");

                    return storeDb == null ? new StoreDb() :
                        new StoreDb
                        {
                            Locale = storeDb.GetLocale(),
                            Version = storeDb.GetSeqNumber(),
                            TaxItems = storeDb.GetTaxItems().ToArray(),
                        };
                },
                exception =>
                {
                    Logger.WriteDebug(string.Format("Failed to load {0}. Default values will be assumed.", StoreDbFileName), exception);
                    return new StoreDb();
                });
        }

        private IEnumerable<Product> GetProducts()
        {
            // Reading StoreDb here loads the store file first if it has not been loaded yet. For
            // example, LanguageCode "en", CountryCode "US" and an empty Variant give ["en_US",
            // "en"].
            string[] localeHierarchy = StoreDb.Locale.GetLocaleHierarchy().ToArray();

            var stopwatch = Stopwatch.StartNew();

            Either<System.Xml.Linq.XElement, Exception> either = File.TryReadAsXml(NamesDbFilePath);

            // The failure branch hands null on to ToNamesByProductCode, so the names step still
            // runs and its Count is logged.
            var namesByProductCode = (either).Match(
                namesDb => namesDb,
                exception =>
                {
                    Logger.WriteDebug(string.Format("Failed to load {0}. Products will not have valid names.", NamesDbFileName), exception);
                    return null;
                })
                .ToNamesByProductCode(ProductsDb.EstimatedProductsCount);

            stopwatch.Stop();

            Logger.WriteDebug(string.Format("Loaded {0} product names in {1}ms.", namesByProductCode.Count, stopwatch.ElapsedMilliseconds));

            // Restart clears the elapsed time, so the next log line reports only the products
            // file.
            stopwatch.Restart();

            either = File.TryReadAsXml(ProductsDbFilePath);

            // The locale hierarchy and the names map are applied while products are converted, and
            // the 4096 estimate from ProductsDb is passed to ToArray.
            var products = (either).Match(
                productsDb => productsDb,
                exception =>
                {
                    Logger.WriteDebug(string.Format("Failed to load {0}. Product catalog will be empty.", ProductDbFileName), exception);
                    return null;
                })
                .ToProducts(localeHierarchy, namesByProductCode)
                .ToArray(ProductsDb.EstimatedProductsCount);

            stopwatch.Stop();

            Logger.WriteDebug(string.Format("Loaded {0} products in {1}ms.", products.Length, stopwatch.ElapsedMilliseconds));

            // The array is materialized, so the cached value is not re-enumerated for each caller.
            return products;
        }
    }
}
