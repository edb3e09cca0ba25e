/*
 * Abstract base for synchronous cash drawer services; subclasses supply opening and status
 * reporting.
 */
namespace ZaldeVio.Contracts.PosContracts.CashDrawer
{
    using Framework.ServiceContracts;
    using Models;

    public abstract class CashDrawerBase : ServiceBase, ICashDrawer
    {
        public abstract CashDrawerStatus Open();

        public abstract CashDrawerStatus GetStatus();
    }
}
