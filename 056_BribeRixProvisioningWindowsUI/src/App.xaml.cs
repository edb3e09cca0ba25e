using System;
using System.Threading;
using System.Windows;
using BribeRix.Provisioning.Windows.UI.Common;
using BribeRix.Provisioning.Windows.UI.ViewModels;
using BribeRix.Provisioning.Windows.UI.Views;

namespace BribeRix.Provisioning.Windows.UI
{
    /// <summary>
    /// Start of the provisioning tool: one copy at a time, the command line parsed, then the main
    /// window in the mode it asks for. "/Splash" (the logon Run entry of RestartManager) shows the
    /// device's image versions.
    /// </summary>
    public partial class App : Application
    {
        private static Mutex _singleInstance;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            log4net.Config.XmlConfigurator.Configure();

            bool firstInstance;
            _singleInstance = new Mutex(true, "LorreVex.Provisioning.Windows.UI", out firstInstance);
            if (!firstInstance)
            {
                new AnotherInstanceModal().ShowDialog();
                Shutdown();
                return;
            }

            if (e.Args.Length == 1 && string.Equals(e.Args[0], "/Splash", StringComparison.OrdinalIgnoreCase))
            {
                MainWindow = new Splash();
                MainWindow.Show();
                return;
            }

            var commandLine = CommandLine.Parse(e.Args);
            if (!commandLine.Success)
            {
                MessageBox.Show(commandLine.ErrorMessage, "Provisioning");
                Shutdown();
                return;
            }

            var viewModel = new NewWindowViewModel();
            MainWindow = new NewWindow { DataContext = viewModel };
            MainWindow.Show();
            viewModel.Start(commandLine.Data);
        }
    }
}
