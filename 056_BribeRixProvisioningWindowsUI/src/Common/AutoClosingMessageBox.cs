/*
 * Shows a standard WPF message box that closes itself after a timeout. The private constructor
 * starts a one-shot timer before making the blocking Show call, so the countdown runs while the
 * box is open. When the timer elapses on a pool thread, the callback finds the top-level window by
 * its caption, sends it WM_CLOSE and disposes the timer.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;

namespace BribeRix.Provisioning.Windows.UI.Common
{
    public class AutoClosingMessageBox
    {
        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);
        const int WM_CLOSE = 0x0010;

        private System.Threading.Timer _timeoutTimer;
        private string _caption;
        private MessageBoxImage _image;
        private MessageBoxButton _button;

        AutoClosingMessageBox(string text, string caption, int timeout, MessageBoxButton button, MessageBoxImage image)
        {
            _caption = caption;
            _timeoutTimer = new System.Threading.Timer(OnTimerElapsed, null, timeout, System.Threading.Timeout.Infinite);
            _image = image;
            _button = button;
            System.Windows.MessageBox.Show(text, caption,button, image);
        }

        public static void Show(string text, string caption, int timeout, MessageBoxButton button, MessageBoxImage image)
        {
            new AutoClosingMessageBox(text, caption, timeout,button,image);
        }

        void OnTimerElapsed(object state)
        {
            // Matching uses the window title only, so the caption passed to Show is what
            // identifies the box.
            IntPtr mbWnd = FindWindow(null, _caption);
            if (mbWnd != IntPtr.Zero)
                SendMessage(mbWnd, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
            _timeoutTimer.Dispose();
        }
    }
}
