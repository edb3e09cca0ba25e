/*
 * Pub/sub message with a single flag, RefreshConfig, sent on the LanrarelConfigMessage topic. The
 * flag stays false unless a sender sets it.
 */
using System;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.PosContracts.Messages
{
    [Serializable]
    public class LanrarelConfigMessage : MessageBase
    {
        public const string DefaultTopic = "LanrarelConfigMessage";

        public LanrarelConfigMessage() :  base(DefaultTopic) {    }

        public bool RefreshConfig;
    }
}
