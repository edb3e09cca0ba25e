/*
 * Event payload holding the CardReaderStatus reported by a status-change notification.
 */
using System;

namespace ZaldeVio.Contracts.CardReader.Models
{
    public class CardReaderStatusChangedEventArgs : EventArgs
    {
        public CardReaderStatus Status { get; set; }
    }
}
