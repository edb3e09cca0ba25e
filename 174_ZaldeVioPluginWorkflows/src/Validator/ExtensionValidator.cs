/*
 * Accepts an extension type only when its full name fits the required namespace pattern, logging a
 * warning with the node name for each one that doesn't.
 */
using System.ComponentModel.Composition;
using System.Text.RegularExpressions;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.Workflows.Helper;
using Logs = ZaldeVio.Contracts.Workflows.Logs;

namespace ZaldeVio.Plugin.Workflows.Validator
{
    [Export(typeof (IExtensionValidator))]
    public class ExtensionValidator : IExtensionValidator
    {
        /// <summary>
        /// Requires "ZaldeVio.Extension.Workflows." followed by one or two segments, then a type
        /// name. For example, ZaldeVio.Extension.Workflows.Sales.Promo.MyExt matches; four segments
        /// after the prefix do not.
        /// </summary>
        private const string RegexNamespaceExpected = @"^(ZaldeVio\.Extension\.Workflows\.)(\w+|\w+\.\w+)\.(\w+)$";
        /// <summary>
        /// IgnoreCase lets the prefix match in any casing; Compiled trades startup time for faster
        /// matching.
        /// </summary>
        private const RegexOptions RegexDefaultOptions = RegexOptions.Compiled | RegexOptions.IgnoreCase;

        private readonly Regex _extensionRegex = new Regex(RegexNamespaceExpected, RegexDefaultOptions);

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IPluginNodeHelper PluginNodeHelper { get; set; }

        public bool IsValidNamespace(string extensionNamespace)
        {
            // \w matches neither '+' nor '`', so nested or generic type names fail the pattern.
            if (_extensionRegex.Match(extensionNamespace).Success)
            {
                return true;
            }

            // The caller then skips the extension without logging again.
            Logger.Warning(Logs.Warning.NamespaceExtensionDoNotMatch, PluginNodeHelper.Name, extensionNamespace);
            return false;
        }
    }
}
