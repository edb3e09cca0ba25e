/*
 * Shared dialog option base with two flags: whether an option is selected and whether it can be.
 */
namespace ZaldeVio.Contracts.Pos.UI.Models.Dialogs
{
    public class UiDialogOptionBase
    {
        public bool IsSelected { get; set; }
        public bool IsSelectable { get; set; }
    }
}
