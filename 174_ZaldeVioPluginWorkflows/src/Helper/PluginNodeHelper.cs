/*
 * Supplies the node name from the imported plugin context, lower-cased with the invariant culture,
 * and empty when the context has none.
 */
using ZaldeVio.Framework;
using System;
using System.ComponentModel.Composition;
using System.Globalization;

namespace ZaldeVio.Plugin.Workflows.Helper
{
    [Export(typeof(IPluginNodeHelper))]
    public class PluginNodeHelper : IPluginNodeHelper
    {
        [Import]
        public IPluginContext PluginContext;

        private readonly Lazy<string> _nodeName;

        public PluginNodeHelper()
        {
            // PluginContext is still null during construction, so Lazy defers reading it until
            // Name is first used and then caches the result.
            _nodeName = new Lazy<string>(GetNodeName);
        }

        public string Name
        {
            get { return _nodeName.Value; }
        }

        private string GetNodeName()
        {
            if(!string.IsNullOrWhiteSpace(PluginContext.NodeName))
            {
                return PluginContext.NodeName.ToLower(CultureInfo.InvariantCulture);
            }

            return string.Empty;
        }
    }
}
