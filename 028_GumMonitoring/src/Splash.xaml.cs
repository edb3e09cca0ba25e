using System.Windows;

namespace GumMonitoring
{
	/// <summary>
	/// Status window shown by App while it polls the GUM installation stages.
	/// </summary>
	public partial class Splash : Window
	{
		public Splash()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Text that ShowMessage puts on the window.
		/// </summary>
		public string StatusMessage { get; set; }

		public void ShowMessage()
		{
			textStatus.Text = StatusMessage;
		}
	}
}
