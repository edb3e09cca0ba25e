/*
 * Narrows the shared translation service to one plugin. Every call builds keys in the plugin's
 * CurrentLocale, read fresh on each call, and strips the locale from the returned keys so callers
 * see plain key strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Framework.InternalServices.I18N;
using ZaldeVio.Framework.Microkernel.Plugins;
using ZaldeVio.Framework.Utils;

namespace ZaldeVio.Framework.Microkernel.I18N
{
    [Serializable]
    internal class PluginI18N : II18N
    {
        private readonly II18NService _i18N;
        private IPlugin _plugin;
        private IPlugin Plugin
        {
            get
            {
                // The plugin is fetched from PluginStaticData on first use rather than in the
                // constructor, and then kept.
                return _plugin ?? (_plugin = PluginStaticData.Get<IPlugin>(PluginStaticData.PluginInstance));
            }
        }

        public PluginI18N(II18NService i18N)
        {
            _i18N = i18N;
        }

        public string GetTranslation(string key)
        {
            return _i18N.GetTranslation(new TranslationKey(Plugin.CurrentLocale, key));
        }

        public IDictionary<string, string> GetTranslation(IEnumerable<string> keys)
        {
            var locale = Plugin.CurrentLocale;
            var defKeys = keys.Select(a => new TranslationKey(locale, a)).ToArray();
            return _i18N.GetTranslation(defKeys).ToDictionary(kv => kv.Key.Key, kv => kv.Value);
        }

        public IDictionary<string, string> GetAllTranslations()
        {
            return _i18N.GetAllTranslations(Plugin.CurrentLocale).ToDictionary(kv => kv.Key.Key, kv => kv.Value);
        }
    }
}
