/*
 * Reads a lane's register number and IP address from an XML file, taking for each Number or
 * IPAddress element the value of the node right after its start tag. If the file cannot be opened
 * or parsed, it logs the reason and falls back to fixed defaults.
 */
using System;
using System.Xml;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.US.Cashless30
{
    public class COEConfigs
    {
        public string Number { get; set; }
        public string IPAddress { get; set; }

        public COEConfigs(string fileName, ILogger log)
        {
            try
            {
                using (var reader = XmlReader.Create(fileName))
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            switch (reader.Name)
                            {
                                case "Number":
                                    reader.Read();
                                    // A later duplicate element overwrites the value read from an
                                    // earlier one.
                                    Number = reader.Value;
                                    break;
                                case "IPAddress":
                                    reader.Read();
                                    IPAddress = reader.Value;
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyLogger.Write("Unable to load configs, using defaults: " + ex.Message);
                // Both values are reset here, so any value read before the failure is discarded.
                Number = "1";
                IPAddress = "10.0.0.1";
            }
        }
    }
}
