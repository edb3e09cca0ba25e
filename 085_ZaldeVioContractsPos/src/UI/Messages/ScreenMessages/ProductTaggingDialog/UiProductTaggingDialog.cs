/*
 * Product tagging dialog message carrying a dialog mode, typed as ScPwdDialogMode, and a list of
 * ProductTaggingItem entries.
 */
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Enumerations;
using ZaldeVio.Contracts.Pos.Models.Dialogs.ProductTagging;

namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.ProductTaggingDialog
{
    public class UiProductTaggingDialog : UiMessageBase
    {
        public const string SubTopic = "UiProductTaggingDialog";

        public UiProductTaggingDialog(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }


        /// <summary>
        /// Mode defaults to the enum's zero value and Items to null, as the constructor sets
        /// neither.
        /// </summary>
        [DataMember]
        public ScPwdDialogMode Mode { get; set; }


        [DataMember]
        public System.Collections.Generic.List<ProductTaggingItem> Items { get; set; }
    }
}
