/*
 * This is the code-behind for the admin password window. On load it focuses the password box and
 * binds a new AdminPasswordViewModel. Pressing Return passes the typed password to a separate view
 * model's Admin method, and the close button exits the process.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Input;
using BribeRix.Provisioning.Windows.UI.ViewModels;

namespace BribeRix.Provisioning.Windows.UI.Views
{
	public partial class AdminPassword
	{
		public AdminPassword()
		{
			InitializeComponent();
			adminPasswordBox.Focus();
			var vm = new AdminPasswordViewModel();
			DataContext = vm;
		}
		private void close_Click(object sender, RoutedEventArgs e)
		{
			System.Environment.Exit(0);
		}

		private void adminPasswordBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (Keyboard.IsKeyDown(Key.Return))
			{
				var pwdVm = new AdminPasswordViewModel() { AdminPasswordText = adminPasswordBox.Password };
				pwdVm.Admin();
			}

		}
	}
}
