/*
 * A borderless WinForms window that hosts a WebBrowser control and shows a loading image while a
 * page navigates, driven by events from the server provider. ShowBrowser runs the message loop
 * with Application.Run on the calling thread, so the plugin starts it on its own STA thread. The
 * provider-facing methods may be called from other threads and marshal UI work with BeginInvoke.
 * _documentLoadedEvent is set when the form loads, a document completes or the form starts hidden,
 * and WaitUntilDocumentIsCompleted blocks on it. While Hidden is true, SetVisibleCore and
 * ShowLoader keep everything invisible.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.WebBrowser.Provider;
using ZaldeVio.Plugin.WebBrowser.ShowHide;

namespace ZaldeVio.Plugin.WebBrowser
{
    public class WebBrowserForm : Form, IWebBrowserForm
    {
        /// <summary>
        /// Set once the no-server error has been logged, so later failures skip logging until
        /// ValidServerFound clears it.
        /// </summary>
        private bool _notFound;
        /// <summary>
        /// Counts NoValidServerAvailable calls since the last valid server. Traced: calls one to
        /// three see 0, 1 and 2 and only increment, so the fourth consecutive call sees 3 and
        /// writes the log.
        /// </summary>
        private int _attemptsBeforeLog = 0;

        private IContainer components;
        /// <summary>
        /// Starts unset and is never reset here; once set by Load, DocumentCompleted or a hidden
        /// ShowBrowser, every later wait returns at once.
        /// </summary>
        private readonly ManualResetEvent _documentLoadedEvent = new ManualResetEvent(false);
        private System.Windows.Forms.WebBrowser webBrowser;
        private PictureBox pnlLoading;

        public IWebBrowserPlugin WebBrowserPlugin { get; set; }
        public ILogger Logger { get; set; }

        /// <summary>
        /// These getters read the plugin's Config on every access, so they need WebBrowserPlugin
        /// set and always reflect the current Config.
        /// </summary>
        public string PluginName
        {
            get { return WebBrowserPlugin.Config.PluginName.Value; }
        }

        public string NodeName
        {
            get { return WebBrowserPlugin.Config.NodeName.Value; }
        }

        public int BrowserWidth
        {
            get { return WebBrowserPlugin.Config.Width.Value; }
        }

        public int BrowserHeight
        {
            get { return WebBrowserPlugin.Config.Height.Value; }
        }

        public int HorizontalPosition
        {
            get { return WebBrowserPlugin.Config.HorizontalPosition.Value; }
        }

        public int VerticalPosition
        {
            get { return WebBrowserPlugin.Config.VerticalPosition.Value; }
        }

        public bool HideCursor
        {
            get { return WebBrowserPlugin.Config.HideCursor.Value; }
        }

        public bool RenderFullScreen
        {
            get { return WebBrowserPlugin.Config.RenderFullScreen.Value; }
        }

        public bool BringToFrontAfterLoad
        {
            get { return WebBrowserPlugin.Config.BringToFrontAfterLoad.Value; }
        }

        /// <summary>
        /// True keeps the window and both controls invisible; it starts from Config.startHidden and
        /// ToggleBrowser flips it.
        /// </summary>
        public bool Hidden { get; set; }

        // https://msdn.microsoft.com/en-us/library/system.windows.forms.control.invokerequired(v=vs.110).aspx
        public void NoValidServerAvailable(object sender, EventArgs e)
        {
            // BeginInvoke only queues the loader display, but the counters below update on the
            // calling thread at once.
            if (InvokeRequired)
            {
                BeginInvoke(new ShowLoaderDelegate(ShowLoader), true);
            }
            else
            {
                ShowLoader(true);
            }

            if (_notFound)
            {
                return;
            }

            if (_attemptsBeforeLog >= 3)
            {
                Logger.Write(WebBrowserLogs.NoValidServerFound);
                _notFound = true;
            }
            _attemptsBeforeLog++;
        }

        /// <summary>
        /// Navigation is queued to the UI thread, while the failure counters reset immediately, so
        /// a later outage logs again after four failures.
        /// </summary>
        public void ValidServerFound(object sender, ValidServerEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new LoadStartPageDelegate(LoadPage), e.Url);
            }
            else
            {
                LoadPage(e.Url);
            }

            _notFound = false;
            _attemptsBeforeLog = 0;
        }

        public void ToggleBrowser(object sender, ToggleBrowserEventArgs e)
        {
            // Re-enters the bool overload on the UI thread; the return stops the same toggle from
            // also running on this thread.
            if (InvokeRequired)
            {
                BeginInvoke(new ToggleBrowserDelegate(ToggleBrowser), e.Show);
                return;
            }
            ToggleBrowser(e.Show);
        }

        public void WaitUntilDocumentIsCompleted()
        {
            // Waits with no timeout.
            _documentLoadedEvent.WaitOne();
        }
        
        #region Form setup
        private delegate void ShowCloseBrowserDelegate();
        /// <summary>
        /// Application.Run blocks until this form closes, so the caller's thread is taken over by
        /// the form's message loop.
        /// </summary>
        public void ShowBrowser()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new ShowCloseBrowserDelegate(ShowBrowser));
                return;
            }

            if (!Hidden)
            {
                Show();
            }
            else
            {
                // A form that starts hidden sets the event here, so the waiter in OnStart is
                // released without depending on Load or a completed document.
                Hide();
                // if hideen to show we still need to load the server
                _documentLoadedEvent.Set();
            }
            // Application.Run asks for the form to be visible; when Hidden, SetVisibleCore turns
            // that into false but still creates the handle, so the loop and BeginInvoke work.
            Application.Run(this);
        }

        /// <summary>
        /// Closing the main form ends Application.Run on the browser thread.
        /// </summary>
        public void CloseBrowser()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new ShowCloseBrowserDelegate(CloseBrowser));
                return;
            }

            Close();
        }

        #endregion

        public WebBrowserForm(IWebBrowserPlugin webBrowserPlugin = null, ILogger logger = null)
        {
            WebBrowserPlugin = webBrowserPlugin;
            Logger = logger;
            // InitializeComponent must run first, because ResizeWebBrowser positions the controls
            // it creates.
            InitializeComponent();
            ResizeWebBrowser();

            // Pages can call window.external.HideWebBrowser through this object to reset and hide
            // the browser.
            webBrowser.ObjectForScripting = new ScriptInterface(this, webBrowserPlugin);
            // Keeps script errors in loaded pages from raising dialogs.
            webBrowser.ScriptErrorsSuppressed = true;

            if (WebBrowserPlugin != null)
            {
                Hidden = WebBrowserPlugin.Config.startHidden.Value;
            }

            if (HideCursor)
            {
                Cursor.Hide();
            }
        }

        private delegate bool LoadStartPageDelegate(string urlString);
        private bool LoadPage(string url)
        {
            // A null or empty url navigates nowhere and returns false; the BeginInvoke caller
            // ignores the result.
            if (String.IsNullOrEmpty(url))
            {
                return false;
            }

            Logger.WriteDebug("Loading Url: {0}".Fmt(url));
            webBrowser.Navigate(url);
            return true;
        }

        /// <summary>
        /// Replaces the designer defaults (position 800,400, client size 300x300) with the
        /// configured values, then releases WaitUntilDocumentIsCompleted.
        /// </summary>
        internal void WebBrowserForm_Load(object sender, EventArgs e)
        {
            Location = new System.Drawing.Point(HorizontalPosition, VerticalPosition);
            ClientSize = new System.Drawing.Size(BrowserWidth, BrowserHeight);

            if (BringToFrontAfterLoad)
            {
                BringToFront();
            }

            Text = "{0} - {1}".Fmt(PluginName, NodeName);
            _documentLoadedEvent.Set();
        }

        private delegate void ShowLoaderDelegate(bool show);
        /// <summary>
        /// Shows either the loading image or the browser, never both. When shown, the image is
        /// centred: in a 1024x768 client area the 80x80 image gets Left (1024-80)/2 = 472 and Top
        /// (768-80)/2 = 344.
        /// </summary>
        private void ShowLoader(bool show)
        {
            if (!Hidden)
            {
                pnlLoading.Visible = show;
                webBrowser.Visible = !show;

                if (show)
                {
                    pnlLoading.Left = (ClientSize.Width - pnlLoading.Width) / 2;
                    pnlLoading.Top = (ClientSize.Height - pnlLoading.Height) / 2;
                }
                else
                {
                    webBrowser.Location = new System.Drawing.Point(0, 0);
                    webBrowser.Width = BrowserWidth;
                    webBrowser.Height = BrowserHeight;
                    // Without full screen the configured size is kept; otherwise the window is
                    // maximized and the browser takes the form's outer size.
                    if (!RenderFullScreen)
                    {
                        return;
                    }
                    WindowState = FormWindowState.Maximized;
                    webBrowser.Width = Width;
                    webBrowser.Height = Height;
                }
            }
            else
            {
                // A hidden form hides both controls whatever show asks for.
                pnlLoading.Visible = false;
                webBrowser.Visible = false;
            }
        }

        /// <summary>
        /// Every navigation shows the loader until the matching DocumentCompleted swaps the browser
        /// back in.
        /// </summary>
        private void webBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            ShowLoader(true);
        }

        private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            ShowLoader(false);
            _documentLoadedEvent.Set();
        }

        // this prevents the flicker on init of the vis - https://social.msdn.microsoft.com/Forums/en-US/c8c44d69-4bee-42f9-b185-0857f4c57682/c-form-show-twice?forum=csharpgeneral
        protected override void SetVisibleCore(bool value)
        {
            // Forcing value to false keeps a hidden form off screen even when Show or
            // Application.Run asks for it; creating the handle anyway lets InvokeRequired and
            // BeginInvoke work while hidden.
            if (Hidden)
            {
                value = false;
                if (!IsHandleCreated) CreateHandle();
            }
            base.SetVisibleCore(value);
        }   
        
        private delegate void ToggleBrowserDelegate(bool show);
        public void ToggleBrowser(bool show)
        {
            // Hidden must change before Show, since Show goes through SetVisibleCore, which would
            // otherwise keep the form invisible.
            Hidden = !show;

            if (show)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }

        /// <summary>
        /// Full screen docks the browser to fill the maximized form; otherwise it sits at the
        /// origin at the configured size. The loader is then centred in the client area, and layout
        /// is suspended so these changes apply together.
        /// </summary>
        private void ResizeWebBrowser()
        {
            SuspendLayout();

            if (RenderFullScreen)
            {
                WindowState = FormWindowState.Maximized;
                webBrowser.Dock = DockStyle.Fill;
            }
            else
            {
                webBrowser.Location = new System.Drawing.Point(0, 0);
                webBrowser.Width = BrowserWidth;
                webBrowser.Height = BrowserHeight;
            }

            pnlLoading.Left = (ClientSize.Width - pnlLoading.Width) / 2;
            pnlLoading.Top = (ClientSize.Height - pnlLoading.Height) / 2;
            ResumeLayout();
        }

        #region Windows Form Designer generated code

        private delegate void DisposeDelegate(bool disposing);
        /// <summary>
        /// The WebBrowser is stopped and disposed in a call queued to the form's thread rather than
        /// at once, following the linked workaround. The local copy is needed because the field is
        /// nulled before that call runs. base.Dispose runs on the form's thread through Invoke when
        /// required, and any exception during disposal is swallowed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            //http://stackoverflow.com/questions/8357793/disposing-a-webbrowser-right-after-loading-an-url-causes-exception => InvalidActiveXStateException. Another  way to fix it ;-)
            try
            {
                if (webBrowser != null)
                {
                    var browser = webBrowser;
                    BeginInvoke(new MethodInvoker(() =>
                    {
                        browser.Stop();
                        browser.Dispose();
                    }));
                }
                webBrowser = null;

                if (components != null)
                {
                    components.Dispose();
                }
                components = null;

                if (InvokeRequired)
                {
                    Invoke(new DisposeDelegate(base.Dispose), disposing);
                }
                else
                {
                    base.Dispose(disposing);
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            webBrowser = new System.Windows.Forms.WebBrowser();
            pnlLoading = new PictureBox();
            ((System.ComponentModel.ISupportInitialize) (pnlLoading)).BeginInit();
            SuspendLayout();

            webBrowser.Location = new System.Drawing.Point(12, 9);
            webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            webBrowser.Name = "webBrowser";
            webBrowser.Size = new System.Drawing.Size(175, 79);
            webBrowser.TabIndex = 0;
            webBrowser.Visible = false;
            webBrowser.DocumentCompleted +=
                new WebBrowserDocumentCompletedEventHandler(webBrowser_DocumentCompleted);
            webBrowser.Navigating +=
                new WebBrowserNavigatingEventHandler(webBrowser_Navigating);

            pnlLoading.Image = global::ZaldeVio.Plugin.WebBrowser.Properties.Resources.loading;
            pnlLoading.InitialImage = global::ZaldeVio.Plugin.WebBrowser.Properties.Resources.loading;
            pnlLoading.Location = new System.Drawing.Point(117, 121);
            pnlLoading.Name = "pnlLoading";
            pnlLoading.Size = new System.Drawing.Size(80, 80);
            pnlLoading.SizeMode = PictureBoxSizeMode.StretchImage;
            pnlLoading.TabIndex = 3;
            pnlLoading.TabStop = false;

            ClientSize = new System.Drawing.Size(300, 300);
            Controls.Add(pnlLoading);
            Controls.Add(webBrowser);
            FormBorderStyle = FormBorderStyle.None;
            Icon = global::ZaldeVio.Plugin.WebBrowser.Properties.Resources.favicon;
            Location = new System.Drawing.Point(800, 400);
            Name = "WebBrowserForm";
            StartPosition = FormStartPosition.Manual;
            Load += new EventHandler(WebBrowserForm_Load);
            ((System.ComponentModel.ISupportInitialize) (pnlLoading)).EndInit();
            ResumeLayout(false);
        }

        #endregion

    }
}
