/*
 * Abstract base joining the framework service base to the IAutoBundling contract; subclasses must
 * implement the sale-processing method.
 */
namespace ZaldeVio.Contracts.AutoBundling
{
    public abstract class AutoBundlingBase : ZaldeVio.Framework.ServiceContracts.ServiceBase, IAutoBundling
    {
        protected AutoBundlingBase()
        {}

        /// <summary>
        /// Each subclass defines the meaning of the returned string and of the item-insertion flag.
        /// </summary>
        public abstract string ProcessAutoBundlingRequest(ZaldeVio.Contracts.PosContracts.OrdersDb.Objects.Sale sale, bool shouldInsertItens);
    }
}
