/*
 * A MEF-exported IWebBrowserForm that creates the real WebBrowserForm lazily inside ShowBrowser,
 * on whichever thread calls it, and forwards every call to that form. Event calls that arrive
 * before the form exists are dropped. _hasStartedWebBrowser lets WaitUntilDocumentIsCompleted
 * block until the form has been created, then on the form's own load signal.
 */
using System;
using System.Threading;
using System.ComponentModel.Composition;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.WebBrowser.Provider;

namespace ZaldeVio.Plugin.WebBrowser
{
    [Export(typeof (IWebBrowserForm))]
    public class WebBrowserWrapper : IWebBrowserForm
    {
        /// <summary>
        /// Manual reset: once set it stays set, so every later wait passes straight through.
        /// </summary>
        private readonly ManualResetEvent _hasStartedWebBrowser = new ManualResetEvent(false);

        public WebBrowserForm WebBrowserForm { get; set; }

        [Import]
        public IWebBrowserPlugin WebBrowserPlugin { get; set; }
        [Import]
        public ILogger Logger { get; set; }

        public void ShowBrowser()
        {
            if (WebBrowserForm == null)
            {
                // Built on the calling thread, the plugin's STA thread, so the form and its
                // controls belong to the thread that then runs their message loop.
                WebBrowserForm = new WebBrowserForm(WebBrowserPlugin, Logger);
                _hasStartedWebBrowser.Set();
            }
            WebBrowserForm.ShowBrowser();
        }

        public void CloseBrowser()
        {
            if (WebBrowserForm == null)
            {
                return;
            }
            WebBrowserForm.CloseBrowser();
            // Dispose follows the close request; the form's Dispose marshals its own work onto the
            // form's thread.
            WebBrowserForm.Dispose();
        }

        public void NoValidServerAvailable(object sender, EventArgs e)
        {
            if (WebBrowserForm == null)
            {
                return;
            }
            WebBrowserForm.NoValidServerAvailable(sender, e);
        }

        public void ValidServerFound(object sender, ValidServerEventArgs e)
        {
            if (WebBrowserForm == null)
            {
                return;
            }
            WebBrowserForm.ValidServerFound(sender, e);
        }

        public void ToggleBrowser(object sender, ToggleBrowserEventArgs e)
        {
            if (WebBrowserForm == null)
            {
                return;
            }
            WebBrowserForm.ToggleBrowser(sender, e);
        }

        public void WaitUntilDocumentIsCompleted()
        {
            // Without this wait, WebBrowserForm could still be null when OnStart calls in right
            // after starting the browser thread.
            _hasStartedWebBrowser.WaitOne();
            WebBrowserForm.WaitUntilDocumentIsCompleted();
        }
    }
}
