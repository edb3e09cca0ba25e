/*
 * Declares a disposable device driver: string parameters, Configure, OpenDevice, and a
 * Claim/Release pair; the interface itself fixes no call order.
 */
namespace ZaldeVio.Framework.DriverContracts
{
    using System;
    using System.Collections.Generic;

    public interface IDriver : IDisposable
    {
        IDictionary<string, string> Parameters { get; }

        void Configure(IDictionary<string, string> parameters);

        void OpenDevice();

        void Claim();

        void Release();
    }
}
