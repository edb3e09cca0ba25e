/*
 * Detail dialog option that adds Left and Right text containers to the inherited selection flags.
 */
using Common = ZaldeVio.Contracts.Pos.Common;

namespace ZaldeVio.Contracts.Pos.UI.Models.Dialogs.Detail
{
    public class UiDetailDialogOption : UiDialogOptionBase
    {
        public Common.Models.TextContainer Left { get; set; }

        public Common.Models.TextContainer Right { get; set; }
    }
}
