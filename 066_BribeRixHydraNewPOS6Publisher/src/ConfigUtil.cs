/*
 * Reads named values from the NewPOS6Publisher client-settings section of the application
 * configuration and returns them as a string, bool or int. Each getter looks up the section, then
 * the setting, and then reads the inner text of the setting's XML value. A missing section, a
 * missing setting or any exception is logged with its own event ID. In those cases the string
 * getter returns null and the bool and int getters return the caller's default. Nothing is cached,
 * so every call reads the section again through ConfigurationManager.
 */
using System.Configuration;
using System;

namespace BribeRix.Hydra.NewPOS6Publisher
{
    public static class ConfigUtil
    {
        /// <summary>
        /// The section must be registered as a ClientSettingsSection; if it is registered as
        /// another type, the as-cast yields null and every getter falls back.
        /// </summary>
        private const String ConfigSectionName = "NewPOS6Publisher";
        public static string GetSettingAsString(String name)
        {
            try
            {
                ClientSettingsSection section = ConfigurationManager.GetSection(ConfigSectionName) as ClientSettingsSection;
                if (section == null)
                {
                    LoggerUtil.LogMessage(5600, String.Format("Cannot find section '{0}' in the configuration", ConfigSectionName));
                    return null;
                }
                else
                {
                    SettingElement settingElement = section.Settings.Get(name);
                    if (settingElement == null)
                    {
                        LoggerUtil.LogMessage(5601, String.Format("Cannot find setting '{0}' in the configuration", name));
                        return null;
                    }
                    else
                    {
                        // The inner text is returned as it is, not trimmed or parsed; an element
                        // with no text gives an empty string, not null.
                        return settingElement.Value.ValueXml.InnerText;
                    }
                }
            }
            catch (Exception e)
            {
                LoggerUtil.LogMessage(5602, String.Format("An exception occurred while reading setting '{0}'", name), e);
                return null;
            }
        }

        public static bool GetSettingAsBool(String name)
        {
            // With false as the default, a missing setting and an explicit false look the same to
            // the caller.
            return GetSettingAsBool(name, false);
        }

        public static bool GetSettingAsBool(String name, bool def)
        {
            try
            {
                ClientSettingsSection section = ConfigurationManager.GetSection(ConfigSectionName) as ClientSettingsSection;
                if (section == null)
                {
                    LoggerUtil.LogMessage(5603, String.Format("Cannot find section '{0}' in the configuration", ConfigSectionName));
                    return def;
                }
                else
                {
                    SettingElement settingElement = section.Settings.Get(name);
                    if (settingElement == null)
                    {
                        LoggerUtil.LogMessage(5604, String.Format("Cannot find setting '{0}' in the configuration", name));
                        return def;
                    }
                    else
                    {
                        bool value = false;
                        // Parsing follows bool.TryParse: "true" or "False" in any letter case
                        // succeed, while "1", "yes" or an empty value fall back to def without a
                        // log entry.
                        if (bool.TryParse(settingElement.Value.ValueXml.InnerText, out value))
                            return value;
                        else
                            return def;
                    }
                }
            }
            catch (Exception e)
            {
                LoggerUtil.LogMessage(5605, String.Format("An exception occurred while reading setting '{0}'", name), e);
                return def;
            }
        }

        public static int GetSettingAsInt(String name)
        {
            // With 0 as the default, a missing setting and an explicit 0 look the same to the
            // caller.
            return GetSettingAsInt(name, 0);
        }

        public static int GetSettingAsInt(String name, int def)
        {
            try
            {
                ClientSettingsSection section = ConfigurationManager.GetSection(ConfigSectionName) as ClientSettingsSection;
                if (section == null)
                {
                    LoggerUtil.LogMessage(5606, String.Format("Cannot find section '{0}' in the configuration", ConfigSectionName));
                    return def;
                }
                else
                {
                    SettingElement settingElement = section.Settings.Get(name);
                    if (settingElement == null)
                    {
                        LoggerUtil.LogMessage(5607, String.Format("Cannot find setting '{0}' in the configuration", name));
                        return def;
                    }
                    else
                    {
                        int value = def;
                        // Int32.TryParse overwrites value even when it fails, so the else branch
                        // returns def explicitly; text such as "12.5" or "3000000000" (beyond the
                        // Int32 range) falls back silently.
                        if (Int32.TryParse(settingElement.Value.ValueXml.InnerText, out value))
                            return value;
                        else
                            return def;
                    }
                }
            }
            catch (Exception e)
            {
                LoggerUtil.LogMessage(5608, String.Format("An exception occurred while reading setting '{0}'", name), e);
                return def;
            }
        }
    }
}
