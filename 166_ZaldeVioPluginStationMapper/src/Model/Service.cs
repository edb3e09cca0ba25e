using System;

namespace ZaldeVio.Plugin.StationMapper.Model
{
    /// <summary>
    ///     Represents a service; contains host and port
    /// </summary>
    public class Service
    {
        /// <summary>
        ///     The service name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///     The service alias.
        /// </summary>
        public string Alias { get; set; }

        /// <summary>
        ///     The node upon which the service is running.
        /// </summary>
        public string Node { get; set; }

        /// <summary>
        ///     The machine upon which the service is running.
        /// </summary>
        public string Machine { get; set; }

        /// <summary>
        ///     The host of the service.
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        ///     The port of the service.
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        ///     The path that the service is attached to, eg /RabbitMq.
        /// </summary>
        public string WebHostPath { get; set; }

        /// <summary>
        ///     Implicit cast from <see cref="Service"/> to <see cref="Uri"/>.
        /// </summary>
        /// <param name="service">The service.</param>
        /// <returns>The service uri.</returns>
        public static implicit operator Uri(Service service)
        {
            return service == null ? null : new UriBuilder(Uri.UriSchemeHttp, service.Host, service.Port, service.WebHostPath).Uri;
        }
    }
}
