/*
 * Abstract base for asynchronous cash drawer drivers: subclasses implement opening and status
 * queries, and call OnCashDrawerStatusChanged to notify event subscribers.
 */
namespace ZaldeVio.Contracts.PosContracts.CashDrawer
{
    using System;
    using System.Threading.Tasks;
    using Framework.DriverContracts;
    using Models;

    public abstract class CashDrawerDriverBase : DriverBase, ICashDrawerDriver
    {
        public abstract Task<CashDrawerStatus> OpenAsync();

        public abstract Task<CashDrawerStatus> GetStatusAsync();

        public event EventHandler<CashDrawerStatusChangedEventArgs> CashDrawerStatusChanged;

        protected void OnCashDrawerStatusChanged(CashDrawerStatusChangedEventArgs status)
        {
            // Copying the delegate first keeps a concurrent unsubscribe from nulling it between
            // the check and the call.
            var handler = CashDrawerStatusChanged;
            if (handler != null)
            {
                handler(this, status);
            }
        }
    }
}
