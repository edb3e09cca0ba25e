/*
 * Abstract service base that pairs ServiceBase with the ICashless contract, leaving SendCommand to
 * subclasses.
 */
using ZaldeVio.Framework.ServiceContracts;
using ZaldeVio.Contracts.Cashless.Models;

namespace ZaldeVio.Contracts.Cashless
{
    public abstract class CashlessBase : ServiceBase, ICashless
    {
        public abstract CashlessResponse SendCommand(string command, string commandData);
    }
}
