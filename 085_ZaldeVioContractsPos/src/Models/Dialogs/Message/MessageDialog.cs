/*
 * A serializable dialog with one message and at most three buttons. A fourth AddButton call throws
 * OverflowException.
 */
using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Common.Models;

namespace ZaldeVio.Contracts.Pos.Models.Dialogs.Message
{
    [Serializable]
    [DataContract]
    public class MessageDialog : DialogBase
    {
        private const int ButtonsLimit = 3;

        public MessageDialog()
            : base(ButtonsLimit)
        {
        }

        [DataMember]
        public TextContainer Message { get; set; }
    }
}
