using System;
using System.Windows.Forms;
using System.Windows.Threading;

namespace Alridex.CMS
{
    /// <summary>
    /// Starts the customer monitor. The controller hands each command to the WPF dispatcher of this
    /// thread; on Windows the WinForms message loop pumps it, under Mono a timer drains its queue.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            var view = new AlridexView(args);
            if (Type.GetType("Mono.Runtime") != null)
            {
                var pump = new Timer { Interval = 50 };
                pump.Tick += delegate
                {
                    var frame = new DispatcherFrame();
                    Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                        new DispatcherOperationCallback(f => { ((DispatcherFrame)f).Continue = false; return null; }), frame);
                    Dispatcher.PushFrame(frame);
                };
                pump.Start();
            }
            Application.Run(view);
        }
    }
}
