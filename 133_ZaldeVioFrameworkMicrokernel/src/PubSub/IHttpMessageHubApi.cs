/*
 * Disposable named handler that processes one HttpListener request context asynchronously.
 */
using System;
using System.Net;
using System.Threading.Tasks;

namespace ZaldeVio.Framework.Microkernel.PubSub
{
    public interface IHttpMessageHubApi : IDisposable
    {
        string Name { get; }
        Task HandleAsync(HttpListenerContext ctx);
    }
}
