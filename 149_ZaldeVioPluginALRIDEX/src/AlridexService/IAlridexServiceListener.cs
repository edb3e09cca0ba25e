/*
 * Contract for the single-client TCP listener: start and stop it on an endpoint, send text, and
 * receive message bodies.
 */
using System;
using System.Net;

namespace ZaldeVio.Plugin.ALRIDEX.AlridexService
{
    public interface IAlridexServiceListener : IDisposable
    {
        #region Events
        event Action<string> MessageReceived;
        #endregion
        #region Methods
        void Start(IPEndPoint endpoint);
        void Stop();
        void Write(string message);
        #endregion
    }
}
