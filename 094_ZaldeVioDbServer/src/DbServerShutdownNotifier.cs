/*
 * Catches the session-end query through a hidden window and raises the static ShuttingDown event
 * when it arrives. Start runs the form on a background STA thread, and StartForm keeps it in the
 * static field. Stop drops all subscribers and closes the form on its own thread.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace ZaldeVio.DbServer
{
    public class ShutdownNotifier : Form
    {
        private static ShutdownNotifier _shutdownNotifier;

        protected ShutdownNotifier()
        {
            ShowInTaskbar = false;
            WindowState = FormWindowState.Normal;
            StartPosition = FormStartPosition.Manual;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            // The far-corner position and zero size keep the window off screen.
            Location = new System.Drawing.Point(int.MaxValue, int.MaxValue);
            Size = new System.Drawing.Size(0, 0);
        }

        public static event ShuttingDownEventHandler ShuttingDown;

        public static void Start()
        {
            var thread = new Thread(StartForm);
            thread.SetApartmentState(ApartmentState.STA);
            // As a background thread, it does not keep the process alive after the main thread
            // ends.
            thread.IsBackground = true;
            thread.Start();
        }

        public static void Stop()
        {
            if (_shutdownNotifier == null)
                return;

            // Subscribers are cleared first, so no handler runs while the form closes.
            ShuttingDown = null;
            try
            {
                // Invoke throws InvalidOperationException when the window has no handle, such as
                // before it is created or after it closes; that case is ignored.
                _shutdownNotifier.Invoke(
                    new MethodInvoker(_shutdownNotifier.Close));
            }
            catch (InvalidOperationException)
            {
            }
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x0011) //WM_QUERYENDSESSION
                OnShuttingDown();
            base.WndProc(ref m);
        }

        protected virtual void OnShuttingDown()
        {
            var handler = ShuttingDown;
            if (handler != null)
                handler(EventArgs.Empty);
        }

        private static void StartForm()
        {
            try
            {
                _shutdownNotifier = new ShutdownNotifier();
                Application.Run(_shutdownNotifier);
            }
            catch
            {
            }
        }
    }

    public delegate void ShuttingDownEventHandler(EventArgs args);
}
