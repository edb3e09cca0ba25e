using System;
using System.Collections.Generic;

namespace ZaldeVio.Contracts.PosContracts.Np6Integrator
{
    /// <summary>
    /// Maps one parameter into several sections by splitting its value.
    /// </summary>
    public interface IConfigurationListSectionMapper
    {
        /// <summary>
        /// Separates a string containing sections into multiple configuration sections.
        /// </summary>
        void SetSections<T>(string paramName,Func<string, IEnumerable<T>> splitter,
                                      Action<IConfigurationSectionBuilder, T> sectionBuilderCallback, string fallback = default(string));
    }
}
