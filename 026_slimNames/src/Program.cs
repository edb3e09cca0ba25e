/*
 * Reads the XML file named by the second argument, removes every Language element whose code
 * attribute is not en_US, and saves the result to the file named by the first argument; it exits
 * with 0 on success and 1 on too few arguments or any failure.
 */
using System;
using System.IO;
using System.Xml;
using System.Linq;

namespace slimNames
{
    class Program
    {
        static void Main(string[] args)
        {
            XmlDocument doc = null;
            int returnCode = 0;
            // Output comes first and input second, so args[1] is read and args[0] is written.
            if (args.Count() < 2)
            {
                Console.WriteLine("Usage: NameStrip [output file name] [input file name]");
                Environment.Exit(1);
            }
            try
            {

                var sr = new StreamReader(args[1]);
             
                doc = new XmlDocument();
                // With no resolver, Load cannot fetch external DTDs or entities.
                doc.XmlResolver = null;
                doc.Load(sr);
                // Under XPath 1.0, a Language element with no code attribute does not match, so it
                // is kept.
                XmlNodeList nl = doc.SelectNodes("//Language[@code!='en_US']");
                if (nl != null)
                {
                    foreach (XmlNode node in nl)
                    {
                        node.ParentNode.RemoveChild(node);
                    }
                }
                var sw = new StreamWriter(args[0]);
                doc.Save(sw);
                sw.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("Error Loading Names file:" + e.Message);
                // Any failure lands here, including a failure while writing the output, even
                // though the message says loading.
                returnCode = 1;
            }
            Environment.Exit(returnCode);
        }
    }
}
