/*
 * Code-behind for a dialog that lists EditPluginViewModel rows in PluginDataGrid. The user marks
 * rows to add to a profile by toggling a row or by using a select-all checkbox. Both paths only
 * flip AddToProfile on the row view models.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BribeRix.Provisioning.Windows.Shared.Common;
using BribeRix.Provisioning.Windows.UI.ViewModels;

namespace BribeRix.Provisioning.Windows.UI.Views
{
    public partial class AddPlugin
    {
        public AddPlugin()
        {
            InitializeComponent();
        }

        protected override void OnClosed(System.EventArgs e)
        {
            // Runs the shared FadeIn command ahead of base close handling, so it fires however the
            // window is closed.
            Commands.FadeIn.Execute(null);
            base.OnClosed(e);
        }

        private void CloseDialog_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.Close();
        }

        private void ToggleAddCheckBoxHandler(object sender, RoutedEventArgs e)
        {
            // A sender that is not a DataGridRow, or a row whose item is not an
            // EditPluginViewModel, is ignored without error.
            var clickedParent = sender as DataGridRow;
            if (clickedParent != null)
            {
                var viewModel = clickedParent.Item as EditPluginViewModel;

                if (viewModel != null)
                {
                    viewModel.AddToProfile = !viewModel.AddToProfile;
                }
            }            
        }

        private void SelectAllCheckBox_OnChecked(object sender, RoutedEventArgs e)
        {
            SelectAllPluginList(true);
        }

        private void SelectAllCheckBox_OnUnchecked(object sender, RoutedEventArgs e)
        {
            SelectAllPluginList(false);
        }

        private void SelectAllPluginList(bool isChecked)
        {
            // OfType skips items of other types instead of throwing, so only EditPluginViewModel
            // rows change. An empty grid changes nothing.
            var viewModelItemList = PluginDataGrid.Items.OfType<EditPluginViewModel>();
            foreach (var viewItem in viewModelItemList)
            {
                viewItem.AddToProfile = isChecked;
            }
        }
    }
}
