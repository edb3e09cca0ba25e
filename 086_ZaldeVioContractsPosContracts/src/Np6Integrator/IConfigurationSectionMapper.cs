using System;

namespace ZaldeVio.Contracts.PosContracts.Np6Integrator
{
    /// <summary>
    /// Renames a source parameter into the section, with an optional default value and value
    /// transform.
    /// </summary>
    public interface IConfigurationSectionMapper
    {
        /// <summary>
        /// Maps a configuration parameter.
        /// </summary>
        /// <param name="paramName">Name of the configuration parameter to map.</param>
        /// <param name="destinationParam">New name of the configuration parameter.</param>
        /// <param name="fallback">Default value to use if the configuration parameter is not found.</param>
        /// <param name="valueModifier">Delegate to modify the value of the configuration parameter.</param>
        IConfigurationSectionMapper MapParameter(string paramName, string destinationParam,
                                                 string fallback = default(string),
                                                 Func<string, string> valueModifier = null);
    }
}
