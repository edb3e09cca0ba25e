/*
 * Serializable pick list option that adds a string Value to the inherited selection flags.
 */
using System;

namespace ZaldeVio.Contracts.Pos.UI.Models.Dialogs.PickList
{
    [Serializable]
    public class UiPickListDialogOption : UiDialogOptionBase
    {
        public string Value { get; set; }
    }
}
