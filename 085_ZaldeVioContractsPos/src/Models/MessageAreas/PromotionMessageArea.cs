/*
 * A serializable message area with message text, info text and a type. The constructor fills both
 * texts with empty containers, so a new instance never starts with them null.
 */
using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Common.Models;
using ZaldeVio.Contracts.Pos.Enumerations;

namespace ZaldeVio.Contracts.Pos.Models.MessageAreas
{
    [Serializable]
    [DataContract]
    public class PromotionMessageArea
    {
        [DataMember]
        public TextContainer Message { get; set; }

        [DataMember]
        public TextContainer Info { get; set; }

        [DataMember]
        public PromotionMessageAreaType Type { get; set; }

        public PromotionMessageArea()
        {
            Message = new TextContainer();
            Info = new TextContainer();
        }
    }
}
