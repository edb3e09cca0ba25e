/*
 * Configures the button pick-list dialog with separate text settings for its title and message,
 * added on top of UiDialogConfigBase. Both are created as new default instances.
 */
using System;
using ZaldeVio.Contracts.Pos.Common.Models.Config;

namespace ZaldeVio.Contracts.Pos.UI.Models.Configs.Dialogs
{
    [Serializable]
    public class UiButtonPickListDialogConfig : UiDialogConfigBase
    {
        public UiButtonPickListDialogConfig()
        {
            Title = new TextContainerConfig();
            Message = new TextContainerConfig();
        }

        public TextContainerConfig Title { get; set; }

        public TextContainerConfig Message { get; set; }
    }
}
