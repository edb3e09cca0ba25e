using System;
using ZaldeVio.Contracts.BumpBar.Models;
using ZaldeVio.Framework.DriverContracts;

namespace ZaldeVio.Contracts.BumpBar
{
    public abstract class BumpBarDriverBase : DriverBase, IBumpBarDriver
    {
        /// <summary>
        ///     Called when the bump bar device changed status and is available
        /// </summary>
        public event EventHandler<BumpBarStatusChangedEventArgs> BumpBarStatusChanged;

        #region Events

        /// <summary>
        ///     Call to invoke the bump bar status event delegate in the child class
        /// </summary>
        /// <param name="status"></param>
        protected virtual void OnBumpBarStatusChanged(BumpBarStatusChangedEventArgs status)
        {
            // The null-conditional operator means raising with no subscribers does nothing instead
            // of throwing.
            BumpBarStatusChanged?.Invoke(this, status);
        }

        #endregion
    }
}
