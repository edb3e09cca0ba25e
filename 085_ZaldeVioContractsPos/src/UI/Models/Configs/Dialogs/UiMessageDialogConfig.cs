/*
 * Configures the message dialog with one message text setting, created with defaults, on top of
 * UiDialogConfigBase.
 */
using System;
using ZaldeVio.Contracts.Pos.Common.Models.Config;

namespace ZaldeVio.Contracts.Pos.UI.Models.Configs.Dialogs
{
    [Serializable]
    public class UiMessageDialogConfig : UiDialogConfigBase
    {
        public UiMessageDialogConfig()
        {
            Message = new TextContainerConfig();
        }

        public TextContainerConfig Message { get; set; }
    }
}
