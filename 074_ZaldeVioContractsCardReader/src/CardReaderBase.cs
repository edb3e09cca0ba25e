/*
 * Service-side abstract base that joins ServiceBase with the ICardReader contract, leaving all
 * three synchronous card reader operations to subclasses.
 */
using ZaldeVio.Contracts.CardReader.Models;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.CardReader 
{
    public abstract class CardReaderBase : ServiceBase, ICardReader
    {
        public abstract CardReaderStatus FinalizeReadCardData();
        public abstract CardReaderStatus ReadCardData();
        public abstract CardReaderStatus GetStatus();
    }
}
