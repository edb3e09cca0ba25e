using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using TalvaBex.Util;

namespace TalvaBex.FCUConfig
{
    class ErrorConf : ConfigurationElement
    {
        [ConfigurationProperty("errorfile", DefaultValue = "Config/errors.xml")]
        internal string ErrorFile
        {
            get { return (string)base["errorfile"]; }
            set { base["errorfile"] = value; }
        }

        internal void setDefaultValues()
        {
            ErrorFile = "Config/errors.xml";
        }
    }

    /// <summary>
    /// Port timeouts in milliseconds: the short one for ordinary commands, the long one for
    /// reports and updates.
    /// </summary>
    class TimeoutConf : ConfigurationElement
    {
        [ConfigurationProperty("short", DefaultValue = 10000L)]
        internal long shortTimeout
        {
            get { return (long)base["short"]; }
            set { base["short"] = value; }
        }

        [ConfigurationProperty("long", DefaultValue = 120000L)]
        internal long longTimeout
        {
            get { return (long)base["long"]; }
            set { base["long"] = value; }
        }

        internal void setDefaultValues()
        {
            shortTimeout = 10000L;
            longTimeout = 120000L;
        }
    }

    /// <summary>
    /// emulation{UseEmulation, Assembly, TypeName}: when on, the driver loads TypeName from
    /// Assembly (a path under the driver's folder) as its IOKCCommunucator instead of the serial port.
    /// </summary>
    class EmulationConfig : ConfigurationElement
    {
        [ConfigurationProperty("UseEmulation", DefaultValue = false)]
        internal bool UseEmulation
        {
            get { return (bool)base["UseEmulation"]; }
            set { base["UseEmulation"] = value; }
        }

        [ConfigurationProperty("Assembly", DefaultValue = "")]
        internal string Assembly
        {
            get { return (string)base["Assembly"]; }
            set { base["Assembly"] = value; }
        }

        [ConfigurationProperty("TypeName", DefaultValue = "")]
        internal string TypeName
        {
            get { return (string)base["TypeName"]; }
            set { base["TypeName"] = value; }
        }
    }

    /// <summary>
    /// Driver properties kept in the same config file (section "propertyconfiguration").
    /// </summary>
    class PropertyConfiguration : ConfigurationSection
    {
        static PropertyConfiguration _instance;

        [ConfigurationProperty("usedEncoding", DefaultValue = "iso-8859-9")]
        internal string _usedEncoding
        {
            get { return (string)base["usedEncoding"]; }
            set { base["usedEncoding"] = value; }
        }

        internal static PropertyConfiguration Instance
        {
            get
            {
                if (_instance == null)
                    reload2();
                return _instance;
            }
        }

        internal static void reload2()
        {
            _instance = ConfSectionReader.read<PropertyConfiguration>(FCUConfiguration.DRIVER_PROPERTY_CONFIGURATION_SECTION);
        }
    }

    /// <summary>
    /// Where eftpos.dll lives (section "eftposconfiguration"; defaults to the driver's folder).
    /// </summary>
    class EftPosConfiguration : ConfigurationSection
    {
        static EftPosConfiguration _instance;
        internal const string SECTION = "eftposconfiguration";

        [ConfigurationProperty("dllpath", DefaultValue = "")]
        internal string _dllPath
        {
            get
            {
                string p = (string)base["dllpath"];
                return string.IsNullOrEmpty(p) ? GenericFunctions.RootPath : p;
            }
            set { base["dllpath"] = value; }
        }

        internal static EftPosConfiguration Instance
        {
            get
            {
                if (_instance == null)
                    reload2();
                return _instance;
            }
        }

        internal static void reload2()
        {
            _instance = ConfSectionReader.read<EftPosConfiguration>(SECTION);
        }
    }

    static class ConfSectionReader
    {
        /// <summary>
        /// The named section of Config/TalvaBex.config, or a default one when the file or section
        /// is not there.
        /// </summary>
        internal static T read<T>(string section) where T : ConfigurationSection, new()
        {
            try
            {
                string file = Path.Combine(Path.Combine(GenericFunctions.RootPath, "Config"), Assembly.GetExecutingAssembly().GetName().Name + ".config");
                if (File.Exists(file))
                {
                    Configuration conf = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = file }, ConfigurationUserLevel.None);
                    T s = conf.GetSection(section) as T;
                    if (s != null)
                        return s;
                }
            }
            catch (Exception e)
            {
                Log.LogWrapper.logExeption("Cannot read config section " + section, e);
            }
            return new T();
        }
    }
}
