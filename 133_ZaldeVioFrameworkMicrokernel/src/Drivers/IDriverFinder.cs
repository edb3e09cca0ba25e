using System;

namespace ZaldeVio.Framework.Microkernel.Drivers
{
    /// <summary>
    /// Looks up driver information for a peripheral type on behalf of a plugin.
    /// </summary>
    public interface IDriverFinder
    {
        /// <summary>
        /// Gets the driver compatible with the specified peripheral and for the specified plugin ID.
        /// </summary>
        /// <param name="peripheralType">Type of the peripheral.</param>
        /// <param name="pluginId">The plugin ID.</param>
        DriverInfo GetDriver(string peripheralType, Guid pluginId);
    }
}
