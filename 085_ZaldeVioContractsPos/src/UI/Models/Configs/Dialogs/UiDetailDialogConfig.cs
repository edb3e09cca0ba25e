/*
 * Configures the detail dialog with three text areas (title, detail and info) and an options list.
 * The options list is styled by UiDetailDialogOptionsConfig, and every constructor here fills its
 * text members with defaults.
 */
using ZaldeVio.Contracts.Pos.Common.Models.Config;

namespace ZaldeVio.Contracts.Pos.UI.Models.Configs.Dialogs
{
    public class UiDetailDialogConfig : UiDialogConfigBase
    {
        public UiDetailDialogConfig()
        {
            Title = new TextContainerConfig();
            Detail = new TextContainerConfig();
            Info = new TextContainerConfig();

            Options = new UiDetailDialogOptionsConfig();
        }

        public TextContainerConfig Title { get; set; }

        public TextContainerConfig Detail { get; set; }

        public TextContainerConfig Info { get; set; }

        public UiDetailDialogOptionsConfig Options { get; set; }
    }

    /// <summary>
    /// Styles the options list with one background color and separate text settings for an ordinary
    /// option and the selected option. It has the same shape as UiPickListDialogOptionsConfig but
    /// is a distinct type, so a change to one does not carry over to the other.
    /// </summary>
    public class UiDetailDialogOptionsConfig
    {
        public UiDetailDialogOptionsConfig()
        {
            Option = new TextContainerConfig();
            SelectedOption = new TextContainerConfig();
        }

        public string BackgroundColor { get; set; }
        public TextContainerConfig Option { get; set; }
        public TextContainerConfig SelectedOption { get; set; }
    }
}
