/*
 * Code-behind for the PluginStyles XAML, supplying handlers that styled controls use. Focusing a
 * text box shows the on-screen keyboard, and another handler raises the UnsavedChanges command
 * with a null parameter.
 */
using System;
using System.Reflection;
using System.Windows;
using log4net;
using BribeRix.Provisioning.Windows.Shared.Common;
using BribeRix.Provisioning.Windows.Shared.Util;

namespace BribeRix.Provisioning.Windows.Shared.Styles
{
    public partial class PluginStyles
    {
        private static ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public PluginStyles()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Exceptions are logged rather than rethrown, so a keyboard failure does not escape the
        /// focus event.
        /// </summary>
        private void TextBox_OnGotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                KeyboardUtility.ShowOskKeyboard();
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception showing OSK: {0}", ex);
            }
        }

        private void Fire_UnsavedChanges(object sender, EventArgs e)
        {
            try
            {
                Commands.UnsavedChanges.Execute(null);
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Error sending 'unsaved changes' command: {0}", ex);
            }
        }
    }
}
