/*
 * Keeps a server IP in an application config file in step with the store configuration held inside
 * a POS database XML file. run first checks the configured last octet, then reads the ipBase
 * address from the POS file, completes or rejects it in controlIP, and writes it into the config
 * file's ServerServiceIP setting when it differs. Each step logs its entry and exit through one
 * shared Logger. Exceptions are caught and logged rather than passed to the caller.
 */
using LorneTo.Properties;
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace LorneTo
{
    class ControlManager
    {
        static string posDbXmlPath = "/NewPos61/posdata/_POS01_pos-db.xml";
        static string ExeConfigPath = "/LorbeTec/LorbeTec.exe.config";
        /// <summary>
        /// Created along with the manager, so the log folder exists and old logs are pruned before
        /// run is called.
        /// </summary>
        private Logger logger = new Logger();
        public void run()
        {
            try
            {
                logger.AddToLog("[+run]");

                // If the check fails, nothing is read or written; a non-numeric octet makes
                // int.Parse throw, and the catch below logs it.
                if (DefaultServerIpLastOctetControl())
                {
                    string ServerIP = readServerIPFromPosDBXML();

                    // An empty ServerIP is still passed on, and the config method then skips the
                    // write.
                    readServerIpFromExeConfigFile(ServerIP);
                }
                else
                {
                    logger.AddToLog("[!run] DefaultServerIpLastOctetControl value is not valid. Value: " + Settings.Default.ServerIpLastOctet.ToString());
                }

                logger.AddToLog("[-run]");
            }
            catch (Exception ex)
            {
                logger.AddToLog("[!run] Error Msg: " + ex.Message);
            }
        }

        private bool DefaultServerIpLastOctetControl()
        {
            logger.AddToLog("[+DefaultServerIpLastOctetControl]");
            logger.AddToLog("[+DefaultServerIpLastOctetControl] ServerIpLastOctet: " + Settings.Default.ServerIpLastOctet.ToString());

            // Only an upper bound is tested: "300" fails while "-5" passes.
            if (int.Parse(Settings.Default.ServerIpLastOctet) < 256)
            {
                logger.AddToLog("[-DefaultServerIpLastOctetControl]");
                return true;
            }
            logger.AddToLog("[-DefaultServerIpLastOctetControl]");
            return false;
            
        }

        public string readServerIPFromPosDBXML()
        {
            string ServerIP = "";

            logger.AddToLog("[+readServerIPFromPosDBXML]");
            logger.AddToLog("[+readServerIPFromPosDBXML] posDbXmlPath: " + posDbXmlPath);

            try
            {
                if (File.Exists(posDbXmlPath))
                {
                    XDocument rootElement = XDocument.Load(posDbXmlPath);
                    // Only the first CDATA section in the file is used; its text is itself an XML
                    // document holding the store configuration.
                    XCData cdataElement = rootElement.DescendantNodes().OfType<XCData>().FirstOrDefault();
                 
                    if (cdataElement != null)
                    {
                        XmlDocument xmlDocument = new XmlDocument();
                        // External resources such as DTDs are not resolved while parsing the
                        // embedded XML.
                        xmlDocument.XmlResolver = null;
                        xmlDocument.LoadXml(cdataElement.Value);
                        
                        var storeConfigurationItems = xmlDocument.GetElementsByTagName("StoreConfiguration");

                        // The loop ends after its first pass, so only the first StoreConfiguration
                        // element counts; a missing ipBase attribute throws, the catch below logs
                        // it, and the empty string is returned.
                        for (int i = 0; i < storeConfigurationItems.Count; i++)
                        {
                            ServerIP = storeConfigurationItems[i].Attributes["ipBase"].Value;
                            logger.AddToLog("[+readServerIPFromPosDBXML] Parameters => ServerIP:" + ServerIP);
                            ServerIP = controlIP(ServerIP);
                            break;
                        }
                    }
                    else
                    {
                        // Reached when the file loads but holds no CDATA section; a missing file
                        // takes neither branch and returns the empty string without a log line.
                        logger.AddToLog("[+readServerIPFromPosDBXML] posDbXmlPath: " + posDbXmlPath + " not exists");
                    }
                }
            }
            catch (Exception ex)
            {
                logger.AddToLog("[!readServerIPFromPosDBXML] Error Msg: " + ex.Message);
            }

            logger.AddToLog("[-readServerIPFromPosDBXML]");

            return ServerIP;
        }

        private string controlIP(string ServerIP)
        {
            try
            {
                logger.AddToLog("[+controlIP]");
                logger.AddToLog("[+controlIP] Parameters => ServerIP: " + ServerIP);

                if(ServerIP.Split(new char[] {'.'}, StringSplitOptions.RemoveEmptyEntries).Length == 4)
                {
                    return ServerIP;
                }

                if(ServerIP.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries).Length == 3)
                {
                    ServerIP = ServerIP + "." + Settings.Default.ServerIpLastOctet.ToString().Trim();
                }
                else
                {
                    ServerIP = "";
                }
            }
            catch (Exception ex)
            {
                logger.AddToLog("[!controlIP] Error Msg: " + ex.Message);
            }
            logger.AddToLog("[+controlIP] Parameters => ServerIP: " + ServerIP);
            logger.AddToLog("[-controlIP]");

            return ServerIP;
        }

        /// <summary>
        /// Overwrites the value of the first ServerServiceIP setting that differs from
        /// PosDbServerIp and saves the file; settings that already match are only logged, and an
        /// empty IP skips the file entirely.
        /// </summary>
        public void readServerIpFromExeConfigFile(string PosDbServerIp)
        {
            String ExeConfigServerIP = "";

            try
            {
                logger.AddToLog("[+readServerIpFromExeConfigFile]");
                logger.AddToLog("[+readServerIpFromExeConfigFile] ExeConfigPath: " + ExeConfigPath);

                if (File.Exists(ExeConfigPath) && !String.IsNullOrEmpty(PosDbServerIp))
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.XmlResolver = null;
                    xmlDocument.Load(ExeConfigPath);

                    var userSettingsItems = xmlDocument.GetElementsByTagName("setting");

                    for (int i = 0; i < userSettingsItems.Count; i++)
                    {
                        // A setting element without a name attribute throws here, which ends the
                        // scan before any save.
                        if (userSettingsItems[i].Attributes["name"].Value == "ServerServiceIP")
                        {
                            // The value is read and written as InnerXml, so escaped characters are
                            // compared in their raw form.
                            ExeConfigServerIP = userSettingsItems[i].SelectSingleNode("value").InnerXml.ToString();
                            if (!(ExeConfigServerIP.Equals(PosDbServerIp)))
                            {
                                logger.AddToLog("ExeConfigServerIP and PosDbServerIp not same => ExeConfigServerIP: " + ExeConfigServerIP + " PosDbServerIp: " + PosDbServerIp);

                                userSettingsItems[i].SelectSingleNode("value").InnerXml = PosDbServerIp;
                                // The whole document is written back to the same path, and the
                                // break means at most one setting changes per run.
                                xmlDocument.Save(ExeConfigPath);

                                break;
                            }
                            else
                                logger.AddToLog("ExeConfigServerIP and PosDbServerIp same => ExeConfigServerIP: " + ExeConfigServerIP + " PosDbServerIp: " + PosDbServerIp);
                        }
                    }
                }

                else
                {
                    logger.AddToLog("[+readServerIpFromExeConfigFile] ExeConfigPath: " + ExeConfigPath + " not exists or PosDbServerIp octects are wrong. Please Check!!");
                }
            }
            catch (Exception ex)
            {
                logger.AddToLog("[!readServerIpFromExeConfigFile] Error Msg: " + ex.Message);
            }

            logger.AddToLog("[-readServerIpFromExeConfigFile]");

        }

    }
}
