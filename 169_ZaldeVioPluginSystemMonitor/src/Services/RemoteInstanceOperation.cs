/*
 * Lists the remote instances known to the microkernel and, for each one, derives the address of
 * its system monitor from the instance's HTTP address.
 */
namespace ZaldeVio.Plugin.SystemMonitor.Services
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using global::ZaldeVio.Contracts.SystemMonitor.Model.Domain;
    using global::ZaldeVio.Contracts.SystemMonitor.Model.Services;
    using global::ZaldeVio.Framework;
    using global::ZaldeVio.Framework.InternalServices;

    [Export(typeof(IRemoteInstanceOperation))]
    public class RemoteInstanceOperation : IRemoteInstanceOperation
    {
        private const string SystemMonitorUrlPart = "SystemMonitor";

        [Import]
        internal IMicrokernel Microkernel { get; set; }

        public IEnumerable<RemoteInstance> GetRemoteInstances()
        {
            // The projection is deferred, so the microkernel's list is read and mapped again each
            // time the result is enumerated.
            return Microkernel.GetRemoteInstances().Select(i =>
                {
                    var remoteInstance = new RemoteInstance
                        {
                            Name = i.Name,
                            LastContactUtc = i.LastContactUtc,
                        };

                    // The last path segment is replaced by SystemMonitor: /api/Foo gives
                    // api/SystemMonitor, while /Foo or an empty path gives /SystemMonitor because
                    // Take with a zero or negative count yields nothing.
                    var segments = i.HttpUri.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                    var path = "{0}/{1}".Fmt(string.Join("/", segments.Take(segments.Length - 1).ToArray()), SystemMonitorUrlPart);

                    // The scheme is always HTTP whatever the instance's own scheme is; only the
                    // host and port are kept.
                    remoteInstance.SystemMonitorUri = new UriBuilder(
                                                    Uri.UriSchemeHttp,
                                                    i.HttpUri.Host,
                                                    i.HttpUri.Port,
                                                    path).Uri;
                    return remoteInstance;
                });
        }
    }
}
