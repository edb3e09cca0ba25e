/*
 * Driver-level card reader contract: each operation is asynchronous and yields a CardReaderStatus,
 * status changes are pushed through an event, and drivers are disposable.
 */
using System;
using System.Threading.Tasks;
using ZaldeVio.Contracts.CardReader.Models;
using ZaldeVio.Framework.DriverContracts;

namespace ZaldeVio.Contracts.CardReader
{
    public interface ICardReaderDriver : IDriver, IDisposable
    {
        event EventHandler<CardReaderStatusChangedEventArgs> CardReaderStatusChanged;

        Task<CardReaderStatus> ReadCardDataAsync();
        Task<CardReaderStatus> FinalizeReadCardDataAsync();
        Task<CardReaderStatus> GetStatusAsync();
    }
}
