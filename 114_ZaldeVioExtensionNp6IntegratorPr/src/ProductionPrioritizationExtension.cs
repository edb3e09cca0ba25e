/*
 * Connects order prioritization to the Np6 integrator. OnStarting registers a named command
 * handler and asks the microkernel to add the prioritization plugin to the topology, and
 * OnStopping unregisters the same name and handler pair. The handler unwraps a request from the
 * message, passes it to the imported prioritization service, and returns the serialized result
 * through its out parameter.
 */
using System;
using System.Linq;
using System.ComponentModel.Composition;
using System.Xml.Linq;
using System.Diagnostics;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Contracts.ProductionPrioritization;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.InternalServices;

namespace ZaldeVio.Extension.Np6Integrator.ProductionPrioritization
{
    [Export(typeof (INp6IntegratorExtension))]
    [RequirePlugin("ProductionPrioritization")]
    public class ProductionPrioritizationExtension : INp6IntegratorExtension
    {
        INp6IntegratorPlugin _instance;

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IMicrokernel Microkernel { get; set; }

        [Import]
        public IProductionPrioritization ProductionPrioritization { get; set; }

        public void OnStarting(INp6IntegratorPlugin instance)
        {
            _instance = instance;
            // The command name and handler must match the pair passed to UnregisterZaldeVioCommand
            // in OnStopping.
            instance.RegisterZaldeVioCommand("ZaldeVioPrioritizationHook_PrioritizeOrders", PrioritizeOrders);
            Microkernel.AddPluginOnTopology("ZaldeVio.Plugin.ProductionPrioritization.dll", null, true, true);
        }

        public void OnStopping(INp6IntegratorPlugin instance)
        {
            instance.UnregisterZaldeVioCommand("ZaldeVioPrioritizationHook_PrioritizeOrders", PrioritizeOrders);
        }

        public void OnReloading(INp6IntegratorPlugin instance)
        {
            // Not supported.
        }

        private Int32 PrioritizeOrders(XElement zaldeviomessage, out String response)
        {
            Stopwatch sw = Stopwatch.StartNew();
            // The Payload element's text is itself XML and is parsed again. DescendantsAndSelf
            // finds the request whether it is the root or nested. First throws if there is no
            // Payload or no request element.
            var request = XElement.Parse(zaldeviomessage.Descendants("Payload").First().Value).DescendantsAndSelf("PrioritizeOrdersRequest").First();
            response = ProductionPrioritization.PrioritizeOrders(PrioritizeOrdersRequest.Deserialize(request.ToString())).Serialize();
            Logger.WriteDebug($"PrioritizeOrders took {sw.ElapsedMilliseconds} ms.\n    Request: {request.ToString(SaveOptions.DisableFormatting)}\n    Response: {response}");
            // Success is reported whenever no exception is thrown, because every failure above
            // surfaces as an exception.
            return ErrorCode.NoError;
        }
    }
}
