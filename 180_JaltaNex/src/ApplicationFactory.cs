/*
 * Builds the application from an XML string. It logs the build dates of the DLLs in the folder
 * before the assembly's name, deserializes the text into an ApplicationXmlContainer, and loads the
 * optional language file into the StringGenerator dictionary. It then asks the container for the
 * Application. A static flag lets callers have the container's instance cleared first. Errors in
 * the language file are logged instead of thrown, while errors in the main XML reach the caller.
 */
using System;

using JaltaNex.Action;
using JaltaNex.Log;
using JaltaNex.Menu;
using JaltaNex.Reader;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace JaltaNex
{
    public class ApplicationFactory
    {
        /// <summary>
        /// Static and read on every createFromXml call. When true, container.clearInstance() runs
        /// before getApplication.
        /// </summary>
        public static bool clearInstance = false;

        public static Application createFromXml(string xmlSerializedString, string RootPath = "")
        {
            logAssembliesDate();

            LogManager.Instance.logMsg(Encore.Log.LOG_LEVEL.DEBUG, "starting deserialize application.xml");
            XmlSerializer serializer = new XmlSerializer(typeof(ApplicationXmlContainer));
            // The string's characters are encoded as UTF-8 before parsing.
            using (Stream stream = new MemoryStream(Encoding.UTF8.GetBytes(xmlSerializedString)))
            {
                LogManager.Instance.logMsg(Encore.Log.LOG_LEVEL.DEBUG, "Creating object from xml");
                // DtdProcessing.Prohibit makes a document that contains a DTD fail with
                // XmlException, and the null resolver keeps external resources from being fetched.
                var container = (ApplicationXmlContainer)serializer.Deserialize(XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }));
                LogManager.Instance.logMsg(Encore.Log.LOG_LEVEL.DEBUG, "finished deserialize application.xml");

                // A non-empty RootPath argument overrides the one in the XML, while an empty
                // argument keeps the XML value.
                if (!string.IsNullOrEmpty(RootPath))
                {
                    container.RootPath = RootPath;
                }

                if (!string.IsNullOrEmpty(container.LanguageFile))
                {
                    // A relative language file is joined to RootPath. Path.Combine returns the
                    // second part unchanged if it is already rooted.
                    if (!string.IsNullOrEmpty(container.RootPath))
                    {
                        container.LanguageFile = Path.Combine(container.RootPath, container.LanguageFile);
                    }
                    setLanguageFile(container.LanguageFile);
                }

                if (clearInstance)
                {
                    container.clearInstance();
                }
                return container.getApplication();
            }
        }

        private static void logAssembliesDate()
        {
            var executableFilePath = Assembly.GetExecutingAssembly().Location;
            // Cuts the location at the first occurrence of the assembly name. For example,
            // /opt/app/JaltaNex.dll with the name JaltaNex gives /opt/app/.
            var path = executableFilePath.Substring(0,
                executableFilePath.IndexOf(Assembly.GetExecutingAssembly().GetName().Name));

            var dllFiles = Directory.GetFiles(path, "*.dll");
            foreach (var dllfile in dllFiles)
            {
                string filePath = dllfile;
                string fileName = filePath.Substring(filePath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                LogManager.Instance.logMsg(Encore.Log.LOG_LEVEL.DEBUG, string.Format("Build Date of {0}: {1}", fileName,
                    File.GetLastWriteTime(dllfile)));
            }
        }

        public static void setLanguageFile(string languageXmlFile)
        {
            // Any failure, such as a missing file or bad XML, is only logged at ERROR level, and
            // setDictionary is then not called.
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(LanguageXMLContainer));
                FileStream fs = new FileStream(languageXmlFile, FileMode.Open, FileAccess.Read, FileShare.Read);
                LanguageXMLContainer container = (LanguageXMLContainer)serializer.Deserialize(XmlReader.Create(fs, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }));
                StringGenerator.setDictionary(container.words);
            }
            catch (Exception ex)
            {
                LogManager.Instance.logExeption(Encore.Log.LOG_LEVEL.ERROR, "Error on reading language xml", ex);
            }
        }
    }
}
