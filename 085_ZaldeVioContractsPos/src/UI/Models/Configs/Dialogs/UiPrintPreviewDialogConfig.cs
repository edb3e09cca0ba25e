/*
 * Configures the print preview dialog with one message text setting, created with defaults, on top
 * of UiDialogConfigBase.
 */
using System;
using ZaldeVio.Contracts.Pos.Common.Models.Config;

namespace ZaldeVio.Contracts.Pos.UI.Models.Configs.Dialogs
{
    [Serializable]
    public class UiPrintPreviewDialogConfig : UiDialogConfigBase
    {
        public UiPrintPreviewDialogConfig()
        {
            Message = new TextContainerConfig();
        }

        public TextContainerConfig Message { get; set; }
    }
}
