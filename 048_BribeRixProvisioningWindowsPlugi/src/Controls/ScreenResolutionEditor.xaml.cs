/*
 * WPF code-behind for a screen resolution editor control that forwards each previewed text input
 * to KeyboardUtility.NumbersOnly.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using BribeRix.Provisioning.Windows.Shared.Util;

namespace BribeRix.Provisioning.Windows.Plugins.OperatingSystem.Controls
{
    /// <summary>
    /// Interaction logic for ScreenResolutionEditor.xaml
    /// </summary>
    public partial class ScreenResolutionEditor 
    {
        public ScreenResolutionEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Preview text input arrives before the TextBox inserts the typed characters, so the
        /// helper can act on them first.
        /// </summary>
        private void TextBox_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            KeyboardUtility.NumbersOnly(e);
        }

    }
}
