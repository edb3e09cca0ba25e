/*
 * Browser window contract: showing, closing and toggling the window, and handlers whose signatures
 * match the server provider's events.
 */
using System;
using ZaldeVio.Plugin.WebBrowser.Provider;

namespace ZaldeVio.Plugin.WebBrowser
{
    public interface IWebBrowserForm
    {
        void ShowBrowser();
        void CloseBrowser();
        void NoValidServerAvailable(object sender, EventArgs e);
        void ValidServerFound(object sender, ValidServerEventArgs e);
        void ToggleBrowser(object sender, ToggleBrowserEventArgs e);
        void WaitUntilDocumentIsCompleted();
    }
}
