/*
 * Loads the scenario configuration from EFTSim.xml, prunes invalid scenarios from it, and passes
 * text that arrives on the listening socket to the shared model. GetEFTSimXML returns null on any
 * failure, and Validate accepts that null and returns false. ReceiveMessage is created anew for
 * each received message and keeps no state of its own.
 */
using System;
using System.Collections.Generic;
using TestHarness.EFTSimulator.View;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;
using System.IO;
using System.Diagnostics;
using TestHarness.EFTSimulator.Model;
using System.Threading.Tasks;

namespace TestHarness.EFTSimulator.Controller
{
    /// <summary>
    /// This class is responsable to read/write on EFTSim.xml
    /// </summary>
    public class EFTSimXmlController
    {
        /// <summary>
        /// Read the EFTSim.xml using the Xml serializer.
        /// </summary>
        /// <returns></returns>
        public EFTSimXml GetEFTSimXML()
        {
            try
            {
                string fullName = Assembly.GetEntryAssembly().Location;
                // The directory is found by removing the executable's file name from its full
                // path, so "C:\app\Sim.exe" gives "C:\app\"; Replace removes every match of that
                // name in the path, not only the last one.
                string workingDirectory = System.IO.Path.GetFullPath(fullName.Replace(Path.GetFileName(fullName), ""));
                XmlReader xReader = XmlReader.Create(Path.Combine(workingDirectory, "EFTSim.xml"));
                // The root attribute overrides the class's XmlType, so the file's root element
                // must be named EFTSimulator.
                XmlSerializer xSerializer = new XmlSerializer(typeof(EFTSimXml), new XmlRootAttribute("EFTSimulator"));
                // If the result is not an EFTSimXml, "as" gives null rather than throwing.
                return xSerializer.Deserialize(xReader) as EFTSimXml;
            }
            catch(Exception e)
            {
                // The log shows only the configured file name, not the full path that was tried.
                Trace.TraceError("Could not load the xml configuration file [{0}] due: {1}", EFTSimXml.XmlConfigurationName, e.Message);
                return null;
            }
        }


        /// <summary>
        /// This method is responsable to validate if the loaded xml is in correct format.
        /// </summary>
        /// <returns></returns>
        public bool Validate(EFTSimXml eft)
        {
            if (eft == null || eft.Scenarios == null || eft.Scenarios.Count == 0)
                return false;

            // Invalid scenarios are collected here and removed after the loop, because removing
            // items from the collection during the foreach would throw.
            List<Scenario> remove = new List<Scenario>();

            foreach(Scenario scenario in eft.Scenarios)
            {
                if (string.IsNullOrEmpty(scenario.Description))
                {
                    // Description is empty at this point, so only the return buffer identifies the
                    // scenario in the log.
                    Trace.TraceError("The scenario [{0}] with the return buffer [{1}] was ignored because does not have value in description.", scenario.Description, scenario.ReturnBuffer);
                    remove.Add(scenario);
                    continue;
                }
                if (scenario.Messages == null || scenario.Messages.Count == 0)
                {
                    Trace.TraceError("The scenario [{0}] was ignored because does not have messages.", scenario.Description);
                    remove.Add(scenario);
                    continue;
                }
                else
                {
                    bool isTrue;
                    // A missing or non-boolean value such as "yes" becomes "True", while "false"
                    // is kept as it is.
                    if (string.IsNullOrEmpty(scenario.HasApproved))
                    {
                        scenario.HasApproved = bool.TrueString;
                    }
                    else if (!bool.TryParse(scenario.HasApproved, out isTrue))
                    {
                        scenario.HasApproved = bool.TrueString;
                    }
                    foreach (var message in scenario.Messages)
                    {
                        long number;
                        // The IntervalMS getter returns "1000" when the attribute is empty, so
                        // only non-numeric text such as "abc" fails here; break stops after the
                        // first bad message so the scenario is added only once.
                        if (!long.TryParse(message.IntervalMS, out number))
                        {
                            Trace.TraceError("The scenario [{0}] was ignored because the message [{1}] of this scenario has invalid IntervalMS.", scenario.Description, message.Description);
                            remove.Add(scenario);
                            break;
                        }
                    }
                }
            }

            foreach (var scenario in remove)
                eft.Scenarios.Remove(scenario);

            // Returns true only when at least one scenario survived the pruning.
            return eft.Scenarios != null && eft.Scenarios.Count > 0;
        }

        /// <summary>
        /// This method is used to update the due amount value
        /// </summary>
        /// <param name="message"></param>
        public void ReceiveMessage(string message)
        {
            // The update runs on the thread pool, so the socket callback returns and can signal
            // the listener without waiting for the model.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                EFTSimXmlModel.Model.UpdateDueAmount(message);
            });
        }
    }
}
