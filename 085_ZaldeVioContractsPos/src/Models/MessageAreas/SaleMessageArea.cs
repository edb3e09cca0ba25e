/*
 * A serializable message area with title and message text, a background color string and an alert
 * flag. The constructor gives both texts empty containers, so a fresh instance holds no null text.
 */
using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Common.Models;

namespace ZaldeVio.Contracts.Pos.Models.MessageAreas
{
    [Serializable]
    [DataContract]
    public class SaleMessageArea
    {
        public SaleMessageArea()
        {
            Title = new TextContainer();
            Message = new TextContainer();
        }

        [DataMember]
        public string BackgroundColor { get; set; }

        [DataMember]
        public bool IsAlert { get; set; }

        [DataMember]
        public TextContainer Title { get; set; }

        [DataMember]
        public TextContainer Message { get; set; }
    }
}
