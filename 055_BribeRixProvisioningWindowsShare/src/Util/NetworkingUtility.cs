/*
 * Checks a user-entered IP for a ping test: blank input or text that IPAddress.TryParse rejects
 * shows a modal message box and returns false once the box is closed, and any other input returns
 * true.
 */
using log4net;
using BribeRix.Provisioning.Portable.Core;

namespace BribeRix.Provisioning.Windows.Shared.Util
{
	public static partial class NetworkingUtility
	{
		public static bool ValidateIpAddress(string ipAddress)
		{
			// Whitespace-only input gets the same prompt as null or empty input, and no parsing is
			// attempted.
			if (string.IsNullOrWhiteSpace(ipAddress))
			{
                System.Windows.MessageBox.Show(
                "Please enter an IP.",
                "Ping Test",
                System.Windows.MessageBoxButton.OK,
                System.Windows.MessageBoxImage.Hand);

                return false;
			}

			System.Net.IPAddress ip;
			if (!System.Net.IPAddress.TryParse(ipAddress, out ip))
			{
				System.Windows.MessageBox.Show(
                "Please enter a valid IP.",
                "Ping Test",
                System.Windows.MessageBoxButton.OK,
                System.Windows.MessageBoxImage.Hand);
				return false;
			}

			return true;
		}
	}
}
