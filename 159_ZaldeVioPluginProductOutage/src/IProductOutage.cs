/*
 * Contract for a component that watches a file and exposes the product ids read from it.
 */
using System.Collections.Generic;

namespace ZaldeVio.Plugin.ProductOutage
{
    public interface IProductOutage
    {
        IEnumerable<int> ProductIds { get; }

        void Start(string folder, string filter);
        void Stop();
    }
}
