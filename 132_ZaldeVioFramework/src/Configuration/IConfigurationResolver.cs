/*
 * Exposes the resolved configuration sections as a read-only enumerable property.
 */
namespace ZaldeVio.Framework.Configuration
{
    using System.Collections.Generic;

    public interface IConfigurationResolver
    {
        IEnumerable<ConfigurationSectionHolder> ResolvedConfigurationSections { get; }
    }
}
