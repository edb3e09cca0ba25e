/*
 * Keeps the command-line arguments from WPF startup in _Args, after the base startup has run, so
 * other code can read them.
 */
using System.Windows;

namespace Alridex.MiniORB
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        public string[] _Args;
        #region Protected Methods

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            _Args = e.Args;
        }
        #endregion
    }
}
