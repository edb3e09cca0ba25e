/*
 * Carries the store data and the product list that a load has just produced to Loaded handlers.
 */
using System;
using System.Collections.Generic;
using ZaldeVio.Contracts.PosContracts.ProductsDb;

namespace ZaldeVio.Plugin.ProductsDb.Model
{
    public class LoadedEventArgs : EventArgs
    {
        public StoreDb StoreDb { get; set; }

        public IEnumerable<Product> Products { get; set; }
    }
}
