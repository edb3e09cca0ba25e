using System;
using ZaldeVio.Contracts.BumpBar.Models;
using ZaldeVio.Framework.DriverContracts;

namespace ZaldeVio.Contracts.BumpBar
{
    /// <summary>
    /// Implementers must also be disposable, so callers can release the device through this
    /// interface.
    /// </summary>
    public interface IBumpBarDriver : IDriver, IDisposable
    {
        /// <summary>
        ///     Called when the device changed status and is available
        /// </summary>
        event EventHandler<BumpBarStatusChangedEventArgs> BumpBarStatusChanged;
       
    }
}
