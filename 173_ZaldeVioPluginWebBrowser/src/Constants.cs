/*
 * Holds the registry path, feature-control key names and DWORD values that WebBrowserPlugin.AddKey
 * writes for the running executable under the Internet Explorer FeatureControl subkey.
 */
namespace ZaldeVio.Plugin.WebBrowser
{
    public class Constants
    {
        // http://msdn.microsoft.com/en-us/library/ee330730%28v=vs.85%29.aspx#browser_emulation
        public const string MicrosoftInternetExplorerMain = @"Software\Microsoft\Internet Explorer\Main\";
        public const string FeatureControlKey = "FeatureControl";
        public const string FeatureMaxconnectionsperserver = "FEATURE_MAXCONNECTIONSPERSERVER";
        /// <summary>
        /// Written as a DWORD under FEATURE_MAXCONNECTIONSPERSERVER for the current executable's
        /// name.
        /// </summary>
        public const int MaxConnections = 1000;

        public const string FeatureGpuRendering = "FEATURE_GPU_RENDERING";

        public const string FeatureBrowserEmulation = "FEATURE_BROWSER_EMULATION";
        public const int BrowserEmulationValue = 11001;

        public const int GpuRenderingValue = 1;
    }
}
