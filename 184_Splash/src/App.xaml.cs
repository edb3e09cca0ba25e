/*
 * Shows the splash window at startup and ends the whole application five seconds later, so the
 * splash window needs no close logic of its own. A nested helper shows a modal message box that
 * closes itself after a timeout: a one-shot thread-pool timer finds the box's window by its
 * caption and sends it WM_CLOSE, which releases the blocked Show call.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using Microsoft.Win32;



namespace Splash
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private int strMajorVersion;
        private int strMinorVersion;
        private int strHotFixVersion;
        private int strDeviceMajorVersion;
        private int strDeviceMinorVersion;
        private int strHardwareModel;
        public string _strImageVersion;
        private string strDevicepack;
        private string hardwareINI;
        private string line;
        private string hardwareName;

        public string strImageVersion
        {
            get { return _strImageVersion; }
            set
            {
                _strImageVersion = value;
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {

            MainWindow Form1 = new MainWindow();
            Form1.Show();
            // This waits 5000 ms without holding the dispatcher thread, so queued dispatcher work
            // still runs, then shuts down.
            DispatcherTimer closeTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(5000) };
            // Stopping the timer first keeps it from ticking again while the application shuts
            // down.
            closeTimer.Tick += (s, args) => { closeTimer.Stop(); Application.Current.Shutdown(); };
            closeTimer.Start();
        }
        // Auto closing message
        public class AutoClosingMessageBox
        {
            [DllImport("user32.dll", CharSet = CharSet.Auto)]
            static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);

            [DllImport("user32.dll", SetLastError = true)]
            static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

            const int WM_CLOSE = 0x0010;
            System.Threading.Timer _timeoutTimer;
            string _caption;

            /// <summary>
            /// All the work happens here: the timer is armed before MessageBox.Show blocks this
            /// thread, and fires once after timeout milliseconds because its period is Infinite. If
            /// the result is Yes, a second plain box is shown.
            /// </summary>
            private AutoClosingMessageBox(string text, string caption, int timeout, MessageBoxButton button, MessageBoxImage image)
            {
                _caption = caption;
                _timeoutTimer = new System.Threading.Timer(OnTimerElapsed, null, timeout, System.Threading.Timeout.Infinite);
                _image = image;
                _button = button;

                MessageBoxResult result;
                result = MessageBox.Show(text, caption, button, image);
                if (result.ToString() == "Yes")
                {
                    MessageBox.Show("Yes");
                }
            }
            MessageBoxImage _image;
            MessageBoxButton _button;
            /// <summary>
            /// Only this static entry point is public; the instance exists to carry the caption and
            /// timer to the callback.
            /// </summary>
            public static void Show(string text, string caption, int timeout, MessageBoxButton button, MessageBoxImage image)
            {
                new AutoClosingMessageBox(text, caption, timeout, button, image);
            }

            /// <summary>
            /// Runs on a thread-pool thread. FindWindow matches a top-level window whose title
            /// equals the caption exactly; if none is found, nothing is sent, and the timer is
            /// disposed either way.
            /// </summary>
            void OnTimerElapsed(object state)
            {
                IntPtr mbWnd = FindWindow(null, _caption);
                if (mbWnd != IntPtr.Zero)
                    SendMessage(mbWnd, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
                _timeoutTimer.Dispose();
            }
        }


    }
}
