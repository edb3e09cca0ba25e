/*
 * Declares a loader exposing a StoreDb, a product sequence, a Load method and a Loaded event.
 */
using System;
using System.Collections.Generic;
using ZaldeVio.Contracts.PosContracts.ProductsDb;

namespace ZaldeVio.Plugin.ProductsDb.Model
{
    public interface ILoader
    {
        event EventHandler<LoadedEventArgs> Loaded;

        StoreDb StoreDb { get; }
        IEnumerable<Product> Products { get; }

        void Load();
    }
}
