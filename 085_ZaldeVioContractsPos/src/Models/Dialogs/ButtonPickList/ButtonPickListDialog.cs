/*
 * A serializable dialog with a title and a message that accepts at most ten buttons. An eleventh
 * AddButton call throws OverflowException.
 */
using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Common.Models;

namespace ZaldeVio.Contracts.Pos.Models.Dialogs.ButtonPickList
{
    [Serializable]
    [DataContract]
    public class ButtonPickListDialog : DialogBase
    {
        private const int ButtonsLimit = 10;

        public ButtonPickListDialog()
            : base(ButtonsLimit)
        {
        }

        [DataMember]
        public TextContainer Message { get; set; }

        [DataMember]
        public TextContainer Title { get; set; }
    }
}
