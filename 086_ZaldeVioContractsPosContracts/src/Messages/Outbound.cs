/*
 * Pub/sub message that carries a list of LanrarelOrder entries under the LanrarelAlertCellMessage
 * topic; each entry is a POS source and a Major string.
 */
using System;
using System.Collections.Generic;
using ZaldeVio.Framework.InternalServices.PubSub;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.PosContracts.Messages
{
    [Serializable]
    public class LanrarelOrder
    {
        [DataMember] public string PosSource;
        [DataMember] public string Major;
    }

    [Serializable]
    public class LanrarelAlertCellMessage : MessageBase
    {
        public const string DefaultTopic = "LanrarelAlertCellMessage";

        public LanrarelAlertCellMessage() :  base(DefaultTopic) {    }
        /// <summary>
        /// This stays null until assigned, because the constructor only sets the topic.
        /// </summary>
        public List<LanrarelOrder> LanrarelOrders;
    }
}
