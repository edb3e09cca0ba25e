/*
 * Reads log output settings from the children of LogConfiguration elements in npLog.xml in the
 * data folder. The file is loaded at most once, on the first property read, and the parsed
 * elements are reused afterwards, so later edits to the file are not seen. A missing data folder
 * setting, a missing file or unreadable XML all yield no elements, and then every property returns
 * null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework.InternalServices;

namespace ZaldeVio.Framework.Microkernel.Logging
{
    public class NpLogManager
    {
        public string OutputPath
        {
            get { return GetElementValue("DirectoryName"); }
        }
        public string MaxLogFileSize
        {
            get { return GetElementValue("MaxLogFileSize"); }
        }
        public string NumberOfDaysToKeepLogs
        {
            get { return GetElementValue("NumberDaysHistory"); }
        }

        private readonly ISystemProperties _systemProperties;
        private readonly Lazy<IEnumerable<XElement>> _lazyConfigurationElements;

        public NpLogManager(ISystemProperties systemProperties)
        {
            _systemProperties = systemProperties;
            // Lazy created with this constructor is thread-safe, so concurrent first reads still
            // load the file only once.
            _lazyConfigurationElements = new Lazy<IEnumerable<XElement>>(GetLogConfigurationElements);
        }

        private IEnumerable<XElement> ConfigurationElements
        {
            get { return _lazyConfigurationElements.Value; }
        }

        private XDocument LoadNpLogDocument()
        {
            string dataFolder = _systemProperties.Get<string>(DefaultSystemProperties.DataFolder);
            if (dataFolder == null)
                return null;

            string path = Path.Combine(dataFolder, "npLog.xml");
            if (!File.Exists(path))
                return null;
            try
            {
                using (Stream stream = File.OpenRead(path))
                    return XDocument.Load(stream);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private IEnumerable<XElement> GetLogConfigurationElements()
        {
            var npLogXml = LoadNpLogDocument();
            if (npLogXml == null)
                return Enumerable.Empty<XElement>();

            return npLogXml.Descendants("LogConfiguration");
        }

        private string GetElementValue(string elementName)
        {
            // Searches the children of every LogConfiguration element in document order and takes
            // the first name match. The string converts to an XName with no namespace.
            var element = ConfigurationElements.Elements().FirstOrDefault(item => item.Name == elementName);
            if (element == null)
                return null;
            return element.Value;
        }
    }
}
