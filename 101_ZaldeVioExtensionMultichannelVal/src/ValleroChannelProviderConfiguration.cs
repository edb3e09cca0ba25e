/*
 * Holds the settings for the remote customer and offers servers and fills them from a string-keyed
 * parameter dictionary. Each key is read together with a default value of the property's own type.
 */
using System;
using System.Collections.Generic;
using ZaldeVio.Extension.Multichannel.Vallero.Extensions;

namespace ZaldeVio.Extension.Multichannel.Vallero
{
    public class ValleroChannelProviderConfiguration
    {
        public int StoreId { get; set; }

        public string CustomerInfoLayout { get; set; }

        public int MaxPayloadSize { get; set; }

        public string ApplicationName { get; set; }

        public string MarketId { get; set; }

        public string LanguageName { get; set; }

        public string OffersServerUser { get; set; }

        public string OffersServerPassword { get; set; }

        public Uri ServerEndpoint { get; set; }

        public Uri OffersServerEndpoint { get; set; }

        public TimeSpan ServerAccessTimeout { get; set; }

        public static ValleroChannelProviderConfiguration FromParameters(IDictionary<string, string> parameters)
        {
            return new ValleroChannelProviderConfiguration
            {
                StoreId = parameters.Get("StoreId", 0),
                CustomerInfoLayout = parameters.Get("CustomerInfoLayout", String.Empty),
                MaxPayloadSize = parameters.Get("MaxPayloadSize", 1024 * 1024),
                ApplicationName = parameters.Get("AppName", "NP6"),
                MarketId = parameters.Get("MarketId", "US"),
                LanguageName = parameters.Get("LanguageName", "en-US"),
                ServerEndpoint = parameters.Get("ServerEndpoint", new Uri("http://127.0.0.1:8197/ROI/Customer")),
                OffersServerEndpoint = parameters.Get("OffersServerEndpoint", new Uri("http://127.0.0.1:80/offers")),
                OffersServerUser = parameters.Get("OffersServerUser", String.Empty),
                OffersServerPassword = parameters.Get("OffersServerPassword", String.Empty),
                ServerAccessTimeout = parameters.Get("ServerAccessTimeout", TimeSpan.FromSeconds(15))
            };
        }
    }
}
