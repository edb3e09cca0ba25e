/*
 * Hub message on the topic "RequestPrimaryPSTInfo" that carries the descriptor of the requesting
 * PST.
 */
using System;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Plugin.Np6Integrator
{
    [Serializable]
    public class RequestPrimaryPSTInfoMessage : MessageBase
    {
        public RequestPrimaryPSTInfoMessage()
            : base(DefaultTopic)
        {
        }

        public string RequesterPSTDescriptor { get; set; }

        public static string DefaultTopic = "RequestPrimaryPSTInfo";
    }
}
