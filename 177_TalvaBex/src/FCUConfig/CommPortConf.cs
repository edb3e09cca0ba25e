/*
 * Holds the serial-port settings of the commport configuration element and reads and writes each
 * one through the ConfigurationElement indexer. The attribute defaults apply when the file omits a
 * value, and setDefaultValues writes the values used when a new configuration file is built.
 */
using System.Configuration;

namespace TalvaBex.FCUConfig
{
    class CommPortConf : ConfigurationElement
    {
        internal CommPortConf()
        {
        }

        [ConfigurationProperty("baudrate", DefaultValue = 0)]
        internal int BaudRate
        {
            get { return (int)base["baudrate"]; }
            set { base["baudrate"] = value; }
        }

        [ConfigurationProperty("databits", DefaultValue = 0)]
        internal int DataBits
        {
            get { return (int)base["databits"]; }
            set { base["databits"] = value; }
        }

        [ConfigurationProperty("portname", DefaultValue = "")]
        internal string PortName
        {
            get { return (string)base["portname"]; }
            set { base["portname"] = value; }
        }

        [ConfigurationProperty("stopbits", DefaultValue = 0)]
        internal int StopBits
        {
            get { return (int)base["stopbits"]; }
            set { base["stopbits"] = value; }
        }

        /// <summary>
        /// Parity defaults to -1 when the attribute is absent, while the other numeric settings
        /// default to 0.
        /// </summary>
        [ConfigurationProperty("parity", DefaultValue = -1)]
        internal int Parity
        {
            get { return (int)base["parity"]; }
            set { base["parity"] = value; }
        }

        /// <summary>
        /// Fills in 115200 baud, 8 data bits, port com1, 1 stop bit and parity 0, which
        /// createNewConfig then saves.
        /// </summary>
        internal void setDefaultValues()
        {
            this.BaudRate = 115200;
            this.DataBits = 8;
            this.PortName = "com1";
            this.StopBits = 1;
            this.Parity = 0;
        }

    }
}
