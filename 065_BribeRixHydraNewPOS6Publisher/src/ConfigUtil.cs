/*
 * Reads named values from the NewPOS6Publisher client-settings section of the application
 * configuration and returns them as a string, bool or int. Each getter finds the section, then the
 * named setting, then takes the inner text of that setting's value XML. A missing section, a
 * missing setting or any exception is logged under its own message code and becomes null or the
 * caller's default, so no getter throws. Bool and int parse failures fall back to the default
 * without being logged.
 */
using System;
using System.Configuration;

namespace BribeRix.Hydra.NewPOS6Publisher
{
    public static class ConfigUtil
    {
        /// <summary>
        /// Every getter looks in this one section, so settings stored under any other section are
        /// never seen.
        /// </summary>
        private const string ConfigSectionName = "NewPOS6Publisher";

        /// <summary>
        /// Returns the raw inner text without parsing it. Null means the section or setting was
        /// missing or reading failed, and callers can tell these apart only through the log.
        /// </summary>
        public static string GetSettingAsString(string name)
        {
            try
            {
                // The as cast yields null both when the section is absent and when it is
                // registered with another handler type, so both cases take the missing-section
                // branch.
                ClientSettingsSection section = ConfigurationManager.GetSection(ConfigSectionName) as ClientSettingsSection;
                if (section == null)
                {
                    LoggerUtil.LogMessage(MessageCode.CONFIG_STRING_SECTION_MISSING, String.Format("Cannot find section '{0}' in the configuration", ConfigSectionName));
                    return null;
                }

                SettingElement valueElement = section.Settings.Get(name);
                if (valueElement == null)
                {
                    LoggerUtil.LogMessage(MessageCode.CONFIG_STRING_SETTING_MISSING, String.Format("Cannot find setting '{0}' in the configuration", name));
                    return null;
                }

                return valueElement.Value.ValueXml.InnerText;
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(MessageCode.CONFIG_STRING_EXCEPTION, String.Format("An exception occurred while reading setting '{0}'", name), ex);
                return null;
            }
        }

        /// <summary>
        /// With no default given, a missing or unparsable setting reads as false.
        /// </summary>
        public static bool GetSettingAsBool(string name)
        {
            return GetSettingAsBool(name, false);
        }

        public static bool GetSettingAsBool(string name, bool def)
        {
            try
            {
                ClientSettingsSection section = ConfigurationManager.GetSection(ConfigSectionName) as ClientSettingsSection;
                if (section == null)
                {
                    LoggerUtil.LogMessage(MessageCode.CONFIG_BOOL_SECTION_MISSING, String.Format("Cannot find section '{0}' in the configuration", ConfigSectionName));
                    return def;
                }

                SettingElement valueElement = section.Settings.Get(name);
                if (valueElement == null)
                {
                    LoggerUtil.LogMessage(MessageCode.CONFIG_BOOL_SETTING_MISSING, String.Format("Cannot find setting '{0}' in the configuration", name));
                    return def;
                }

                bool boolValue = false;
                // Boolean.TryParse accepts only true or false, in any letter case, so text such as
                // 1 or yes returns def.
                if (Boolean.TryParse(valueElement.Value.ValueXml.InnerText, out boolValue))
                {
                    return boolValue;
                }
                else
                {
                    return def;
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(MessageCode.CONFIG_BOOL_EXCEPTION, String.Format("An exception occurred while reading setting '{0}'", name), ex);
                return def;
            }
        }

        public static int GetSettingAsInt(string name)
        {
            return GetSettingAsInt(name, 0);
        }

        /// <summary>
        /// Uses the same lookup as the bool reader. It returns def for a missing section or
        /// setting, for an exception, or for text that is not a 32-bit integer.
        /// </summary>
        public static int GetSettingAsInt(string name, int def)
        {
            try
            {
                ClientSettingsSection section = ConfigurationManager.GetSection(ConfigSectionName) as ClientSettingsSection;
                if (section == null)
                {
                    LoggerUtil.LogMessage(MessageCode.CONFIG_INT_SECTION_MISSING, String.Format("Cannot find section '{0}' in the configuration", ConfigSectionName));
                    return def;
                }

                SettingElement valueElement = section.Settings.Get(name);
                if (valueElement == null)
                {
                    LoggerUtil.LogMessage(MessageCode.CONFIG_INT_SETTING_MISSING, String.Format("Cannot find setting '{0}' in the configuration", name));
                    return def;
                }

                int intValue = def;
                // On failure TryParse sets intValue to 0, overwriting the def it was seeded with,
                // so the else branch must return def itself. For example, 42 returns 42, while
                // 3000000000 overflows and 4x fails, and both return def.
                if (Int32.TryParse(valueElement.Value.ValueXml.InnerText, out intValue))
                {
                    return intValue;
                }
                else
                {
                    return def;
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogMessage(MessageCode.CONFIG_INT_EXCEPTION, String.Format("An exception occurred while reading setting '{0}'", name), ex);
                return def;
            }
        }
    }
}   
