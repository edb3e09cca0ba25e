/*
 * Driver-side contract for cashless devices: an asynchronous command call returning a
 * CashlessResponse, plus an event that carries status changes.
 */
using System;
using System.Threading.Tasks;
using ZaldeVio.Contracts.Cashless.Models;
using ZaldeVio.Framework.DriverContracts;

namespace ZaldeVio.Contracts.Cashless
{
    public interface ICashlessDriver : IDriver
    {
        event EventHandler<CashlessStatusChangedEventArgs> CashlessStatusChanged;

        Task<CashlessResponse> SendCommandAsync(string command, string commandData);
    }
}
