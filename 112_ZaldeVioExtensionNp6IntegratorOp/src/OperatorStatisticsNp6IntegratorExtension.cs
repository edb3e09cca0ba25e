/*
 * Hooks the operator statistics service into NP6 integrator instances and answers two XML commands
 * with it. On start, an instance with a "WAY" service marked startonload gets the statistics
 * plugin added through the microkernel plus both command handlers, and an instance with such a
 * "POS" service gets only the handlers. The handlers are kept in boundCommands so OnStopping can
 * unregister the same delegates and empty the dictionary. That must happen before another
 * OnStarting, because Dictionary.Add throws on an existing key. Each handler reads parameters via
 * MessageExtensions, calls IOperatorStatistics and returns 0 with a GenericResponse whose Success
 * element reports the outcome.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.OperatorStatistics;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Extension.Np6Integrator.OperatorStatistics.Util;
using static ZaldeVio.Extension.Np6Integrator.OperatorStatistics.Util.MessageExtensions;
using static ZaldeVio.Extension.Np6Integrator.OperatorStatistics.Util.MessageConstants;

namespace ZaldeVio.Extension.Np6Integrator.OperatorStatistics
{
    [Export(typeof(INp6IntegratorExtension))]
    [RequirePlugin("OperatorStatistics")]
    public class OperatorStatisticsNp6IntegratorExtension : Np6IntegratorExtensionBase
    {
        /// <summary>
        /// Possibility to log information. Can be set from outside
        /// and will default to an EmptyLogger.
        /// </summary>
        [Import]
        public ILogger Logger { get; set; }

        /// <summary>
        /// Interface to access the main service.
        /// </summary>
        [Import]
        public IOperatorStatistics OperatorStatistics { get; set; }

        /// <summary>
        /// Imported Microkernel used to add plugins on the fly
        /// </summary>
        [Import]
        public IMicrokernel Microkernel { get; set; }

        /// <summary>
        /// Maps command name to handler. RegisterCommands fills it and UnregisterPlugin empties it,
        /// and it keeps the exact delegate instances so unregistering passes the same ones that
        /// were registered.
        /// </summary>
        private IDictionary<string, ZaldeVioCommand> boundCommands;

        public OperatorStatisticsNp6IntegratorExtension()
        {
            // Property imports are assigned after construction, so this default is what debug
            // calls use if they run before the import is set.
            this.Logger = EmptyLogger.Instance;
            this.boundCommands = new Dictionary<string, ZaldeVioCommand>();
        }

        /// <summary>
        /// Called on OnStarting event
        /// </summary>
        /// <param name="instance">Instance.</param>
        public override void OnStarting(INp6IntegratorPlugin instance)
        {
            // The checks run in order, so an instance with both a qualifying WAY and POS service
            // takes only the first branch and registers the commands once. An instance with
            // neither does nothing.
            if (IsWayStationInstance(instance))
            {
                RegisterPlugin(instance);
                RegisterCommands(instance);
            }
            else if (IsPosInstance(instance))
            {
                RegisterCommands(instance);
            }
        }

        private bool IsWayStationInstance(INp6IntegratorPlugin instance)
        {
            // True if the "startonload" value of any WAY service equals "true" ignoring case, so
            // "TRUE" qualifies while "yes" or an empty service list does not.
            return instance
                .GetServices("WAY")
                .Any((serv) => string.Equals(instance.GetServiceAttributes(serv, "startonload", "false"), "true", StringComparison.InvariantCultureIgnoreCase));
        }

        private bool IsPosInstance(INp6IntegratorPlugin instance)
        {
            return instance
                .GetServices("POS")
                .Any((serv) => string.Equals(instance.GetServiceAttributes(serv, "startonload", "false"), "true", StringComparison.InvariantCultureIgnoreCase));
        }

        private void RegisterPlugin(INp6IntegratorPlugin instance)
        {
            // Runs when demoted, not replicated on failover, single instance, so the statistics
            // service runs on the way station.
            PluginTopologyOptions topologyOptions = new PluginTopologyOptions(shouldRunWhenDemoted: true, shouldReplicateWhenFailover: false, loadSingleInstance: true);
            this.Microkernel.AddPluginOnTopology("ZaldeVio.Plugin.OperatorStatistics.dll", null, true, topologyOptions);
            this.Logger.WriteDebug("Registered OperatorStatistics plugin.");
        }

        /// <summary>
        /// Registers the commands on ZaldeVio.
        /// </summary>
        private void RegisterCommands(INp6IntegratorPlugin instance)
        {
            boundCommands.Add("ReductionPromoControllerGetAuthorizedOperations", this.GetStatistics);
            boundCommands.Add("ReductionPromoControllerIncreaseAuthorizedOperations", this.UpdateStatistics);

            boundCommands.Each((cmd) => instance.RegisterZaldeVioCommand(cmd.Key, cmd.Value));
            this.Logger.WriteDebug("Registered OperatorStatistics commands.");
        }

        /// <summary>
        /// Called on OnStopping event
        /// </summary>
        /// <param name="instance">Instance.</param>
        public override void OnStopping(INp6IntegratorPlugin instance)
        {
            // Only commands are removed here; nothing calls the Microkernel, so the plugin added
            // by RegisterPlugin is left as it is.
            UnregisterPlugin(instance);
        }

        /// <summary>
        /// Unregister the operator statistics commands.
        /// </summary>
        private void UnregisterPlugin(INp6IntegratorPlugin instance)
        {
            if (boundCommands.Any())
            {
                // The dictionary is cleared afterwards, so a later start can register again.
                boundCommands.Each((kvp) => instance.UnregisterZaldeVioCommand(kvp.Key, kvp.Value));
                boundCommands.Clear();
            }
            // Logged even when nothing was bound, such as after a stop on an instance that was
            // neither way station nor POS.
            this.Logger.WriteDebug("Unregistered OperatorStatistics commands.");
        }

        /// <summary>
        /// Reads BusinessDay (yyyyMMdd) and OperatorId from the message and answers with the
        /// counts. Missing or malformed parameters, and any exception from the service, are logged
        /// at debug level and turned into a Success=false response. The return value is 0 either
        /// way, so callers see failure only in the XML.
        /// </summary>
        private int GetStatistics(System.Xml.Linq.XElement message, out string response)
        {
            try
            {
                DateTime businessDay = message.GetAttributeValue("BusinessDay").ParseToDateTime("BusinessDay");
                string operatorId = message.GetAttributeValue("OperatorId");

                OperatorStatisticData statistics = this.OperatorStatistics.GetStatistics(businessDay, operatorId);

                response = CreateGetResponse(statistics);
            }
            catch (Exception ex)
            {
                this.Logger.WriteDebug("OperatorStatistics.GetStatistics", ex);
                response = CreateErrorResponse();
            }

            return 0;
        }

        private string CreateGetResponse(OperatorStatisticData operatorStatistics)
        {
            XElement responseElement = new XElement("GenericResponse",
                new XElement("Success", true));

            // Parameters is added empty and the two Parameter elements follow it as siblings. For
            // example, Reductions 3 and Promotions 1 give in effect
            // <GenericResponse><Success>true</Success><Parameters /><Parameter name="Reductions"
            // value="3" /><Parameter name="Promos" value="1" /></GenericResponse>.
            responseElement.Add(
                new XElement("Parameters"),
                new XElement(
                    "Parameter", 
                    new XAttribute("name", "Reductions"),
                    new XAttribute("value", operatorStatistics.Reductions.ToString())),
                new XElement(
                    "Parameter", 
                    new XAttribute("name", "Promos"),
                    new XAttribute("value", operatorStatistics.Promotions.ToString()))
            );

            return responseElement.ToString();
        }

        /// <summary>
        /// Shared by both handlers, it carries only Success=false, with no detail about the cause.
        /// </summary>
        private static string CreateErrorResponse()
        {
            var responseElement = new System.Xml.Linq.XElement("GenericResponse",
                    new System.Xml.Linq.XElement("Success", false));
            return responseElement.ToString();
        }

        /// <summary>
        /// Same parameter reading and error handling as GetStatistics, plus ReductionIncrease and
        /// PromoIncrease as integers. A non-numeric or out-of-range value fails the whole update
        /// before the service is called.
        /// </summary>
        private int UpdateStatistics(XElement message, out string response)
        {
            try
            {
                DateTime businessDay = message.GetAttributeValue("BusinessDay").ParseToDateTime("BusinessDay");
                string operatorId = message.GetAttributeValue("OperatorId");
                int reductionIncrease = message.GetAttributeValue("ReductionIncrease").ParseToInt("ReductionIncrease");
                int promoIncrease = message.GetAttributeValue("PromoIncrease").ParseToInt("PromoIncrease");

                OperatorStatisticData statistics = new OperatorStatisticData();
                statistics.BusinessDay = businessDay;
                statistics.OperatorId = operatorId;
                // The increments, not totals, travel in the Reductions and Promotions fields, so
                // ReductionIncrease "2" becomes Reductions = 2.
                statistics.Reductions = reductionIncrease;
                statistics.Promotions = promoIncrease;

                this.OperatorStatistics.UpdateStatistics(statistics);

                response = CreateUpdateResponse();
            }
            catch (Exception ex)
            {
                this.Logger.WriteDebug("OperatorStatistics.UpdateStatistics", ex);
                response = CreateErrorResponse();
            }

            return 0;
        }

        private string CreateUpdateResponse()
        {
            var responseElement = new XElement("GenericResponse",
                    new XElement("Success", true));
            return responseElement.ToString();
        }
    }
}
