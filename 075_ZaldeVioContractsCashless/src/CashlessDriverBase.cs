/*
 * Abstract driver base for cashless devices. Subclasses implement SendCommandAsync and report
 * device status by calling OnCashlessStatusChanged, which raises CashlessStatusChanged to
 * subscribers.
 */
namespace ZaldeVio.Contracts.Cashless
{
    public abstract class CashlessDriverBase : ZaldeVio.Framework.DriverContracts.DriverBase, ICashlessDriver, ZaldeVio.Framework.DriverContracts.IDriver, System.IDisposable
    {
        public event System.EventHandler<Models.CashlessStatusChangedEventArgs> CashlessStatusChanged;

        protected virtual void OnCashlessStatusChanged(ZaldeVio.Contracts.Cashless.Models.CashlessStatusChangedEventArgs status)
        {
            // Copying the delegate to a local first means a subscriber removed on another thread
            // between the null check and the call cannot cause a null reference.
            var handler = CashlessStatusChanged;
            if (handler != null)
                handler(this, status);
        }

        public abstract System.Threading.Tasks.Task<ZaldeVio.Contracts.Cashless.Models.CashlessResponse> SendCommandAsync(string command, string commandData);
    }
}
