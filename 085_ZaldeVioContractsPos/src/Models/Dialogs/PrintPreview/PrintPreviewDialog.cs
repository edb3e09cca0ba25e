/*
 * A serializable dialog with one message and at most three buttons. AddButton throws
 * OverflowException once three are present.
 */
using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Common.Models;

namespace ZaldeVio.Contracts.Pos.Models.Dialogs.PrintPreview
{
    [Serializable]
    [DataContract]
    public class PrintPreviewDialog : DialogBase
    {
        private const int ButtonsLimit = 3;

        public PrintPreviewDialog()
            : base(ButtonsLimit)
        {
        }

        [DataMember]
        public TextContainer Message { get; set; }
    }
}
