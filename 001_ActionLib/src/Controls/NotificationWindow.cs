using System.Windows;
using System.Windows.Controls;

namespace ActionLib.Controls
{
    /// <summary>
    /// Small window that shows a message while a background job (an export) runs; the caller
    /// closes it when the job ends.
    /// </summary>
    public class NotificationWindow : Window
    {
        public NotificationWindow(string title, string message)
        {
            Title = title;
            Content = new TextBlock { Text = message, Margin = new Thickness(20), TextWrapping = TextWrapping.Wrap };
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ResizeMode = ResizeMode.NoResize;
            Topmost = true;
        }
    }
}
