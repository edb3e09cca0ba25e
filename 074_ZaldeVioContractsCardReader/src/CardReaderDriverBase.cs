/*
 * Abstract driver base implementing ICardReaderDriver on DriverBase: subclasses supply the three
 * asynchronous operations and call OnCardReaderStatusChanged to notify subscribers.
 */
using System;
using System.Threading.Tasks;
using ZaldeVio.Framework.DriverContracts;
using ZaldeVio.Contracts.CardReader.Models;

namespace ZaldeVio.Contracts.CardReader 
{
    public abstract class CardReaderDriverBase : DriverBase, ICardReaderDriver
    {
        public event EventHandler<CardReaderStatusChangedEventArgs> CardReaderStatusChanged;

        protected void OnCardReaderStatusChanged(CardReaderStatusChangedEventArgs status)
        {
            // Copying the delegate to a local keeps an unsubscribe between the null check and the
            // call from causing a null invocation.
            var handler = CardReaderStatusChanged;
            if (handler != null)
            {
                handler(this, status);
            }
        }

        public abstract Task<CardReaderStatus> ReadCardDataAsync();
        public abstract Task<CardReaderStatus> FinalizeReadCardDataAsync();
        public abstract Task<CardReaderStatus> GetStatusAsync();
    }
}
