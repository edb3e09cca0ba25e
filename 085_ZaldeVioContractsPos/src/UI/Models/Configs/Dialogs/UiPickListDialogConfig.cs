/*
 * Configures the pick-list dialog with a message text setting and an options block, both created
 * in the constructor.
 */
using ZaldeVio.Contracts.Pos.Common.Models.Config;

namespace ZaldeVio.Contracts.Pos.UI.Models.Configs.Dialogs
{
    public class UiPickListDialogConfig : UiDialogConfigBase
    {
        public UiPickListDialogConfig()
        {
            Message = new TextContainerConfig();
            Options = new UiPickListDialogOptionsConfig();
        }

        public TextContainerConfig Message { get; set; }

        public UiPickListDialogOptionsConfig Options { get; set; }
    }

    /// <summary>
    /// Styles the pick-list options. BackgroundColor starts null, while the ordinary and selected
    /// option text settings start as separate default instances.
    /// </summary>
    public class UiPickListDialogOptionsConfig
    {
        public UiPickListDialogOptionsConfig()
        {
            Option = new TextContainerConfig();
            SelectedOption = new TextContainerConfig();
        }

        public string BackgroundColor { get; set; }
        public TextContainerConfig Option { get; set; }
        public TextContainerConfig SelectedOption { get; set; }
    }
}
