/*
 * Runs the before-route rules for a routed order in the order SortRulesHelper sets, then persists
 * the order model if the rules changed it. The model is serialized to JSON before and after the
 * rules run and is stored only when the two strings differ. A lock serializes rule runs across
 * concurrent calls.
 */
using Newtonsoft.Json;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.TableLocatorRouting.Helpers;
using ZaldeVio.Plugin.TableLocatorRouting.Model;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;

namespace ZaldeVio.Plugin.TableLocatorRouting
{
    [Export(typeof(IRoutingProcessor))]
    public class RoutingProcessor : IRoutingProcessor
    {
        [ImportMany]
        public IBeforeRouteRule[] BeforeRouteRules { get; set; }

        /// <summary>
        /// Sorting is deferred with Lazy because MEF sets the imported properties after the
        /// constructor runs; the rules are sorted on the first BeforeRoute call and reused
        /// afterwards.
        /// </summary>
        public Lazy<IBeforeRouteRule[]> SortedBeforeRouteRules { get; set; }

        [Import]
        public ISortRulesHelper SortRulesHelper { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IModelRepository ModelRepository { get; set; }
        private readonly object _mutex = new object();

        public RoutingProcessor()
        {
            SortedBeforeRouteRules = new Lazy<IBeforeRouteRule[]>(() => SortRulesHelper.SortRules(BeforeRouteRules).ToArray());
        }

        public BeforeRouteHookResponse BeforeRoute(BeforeRouteHookRequest request)
        {
            try
            {
                // The JSON snapshot lets the code after the loop tell whether any rule changed the
                // model without tracking changes field by field; a null model gives null both
                // times and is never stored.
                var _responseOrder = ModelRepository.GetOrder(request.Order.OrderKey);
                string jsonOrderResponse = ToJson(_responseOrder);

                lock (_mutex)
                {
                    var response = new BeforeRouteHookResponse();

                    var destination = request.Destination;

                    // The sorted array is iterated here, so the order set in
                    // SortRulesHelper applies to this loop.
                    foreach (var rule in SortedBeforeRouteRules.Value)
                    {
                        if (rule.ShouldRun(request))
                        {
                            try
                            {
                                // Abort is read before the rule runs so that the debug line is
                                // written only when this rule turns Abort on, not for every later
                                // rule once it is already set.
                                var abort = response.Abort;
                                var continueRules = rule.Run(request, response);
                                if (!abort && response.Abort)
                                {
                                    Logger.WriteDebug("[BeforeRoute] - Rule [{0}] requested to abort routing of order {1} from queue {2} to queue {3}".Fmt(
                                                      rule.GetType().Name,
                                                      request.Order.OrderKey,
                                                      request.Originator,
                                                      destination));
                                }

                                if (!continueRules)
                                {
                                    Logger.WriteDebug("[BeforeRoute] - Rule [{0}] requested to stop processing more rules".Fmt(rule.GetType().Name));
                                    break; //don't let other rules run
                                }
                            }
                            finally
                            {
                                // Log is cleared after every rule that ran, even one that throws,
                                // so no rule's log value reaches the caller or the next rule.
                                response.Log = null;
                            }
                        }
                    }

                    String jsonOrderResponse2 = ToJson(_responseOrder);
                    if (jsonOrderResponse != jsonOrderResponse2)
                    {
                        // The store is not awaited; a failure is only logged at debug level by the
                        // OnlyOnFaulted continuation.
                        ModelRepository.StoreOrderAsync(_responseOrder).ContinueWith(t => Logger.WriteDebug("[BeforeRoute] - Storing order {0} failed: {1}".Fmt(request.Order.OrderKey, t.Exception)), TaskContinuationOptions.OnlyOnFaulted);
                    }

                    return response;
                }
            }
            catch (Exception)
            {
                // Any exception, whether from loading, a rule or serialization, is swallowed, and
                // the caller receives null instead of a response.
                return null;
            }
        }

        private String ToJson(OrderModel order)
        {
            if (order != null)
            {
                return JsonConvert.SerializeObject(order, Formatting.None);
            }
            return null;
        }
    }
}
