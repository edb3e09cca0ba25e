/*
 * Records when production of an order starts, on every store request, and copies known start times
 * into the response parameters. The first highest-cooktime protein start and the production start
 * are each written only when the request parameters do not already hold them. An order with no
 * dravidex item that has not started and is not aborted gets its start time set to the current UTC
 * time here, on both the model and the response, with a log line.
 */
using System;
using System.ComponentModel.Composition;

using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Plugin.SmartRouting.Dump;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Model;

namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
    [Export(typeof(IBeforeRouteRule))]
    public class StartOrderProduction : BeforeRouteRuleBase
    {
        [Import]
        public IModelRepository ModelRepository { get; set; }

        [Import]
        public IDumper Dumper { get; set; }

        public StartOrderProduction()
        {
            Dumper = EmptyDumper.Instance;
        }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            return request.IsStoreRequest();
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            // ShouldRun does no lookup or null check, so this assumes the order exists in the
            // repository.
            var orderModel = ModelRepository.GetOrder(request.Order.OrderKey);

            //Set FirstHighestCooktimeProtein start time only once.
            if (orderModel.FirstHighestCooktimeProteinStartTime.HasValue)
            {
                if (!request.Parameters.GetFirstHighestCooktimeProteinStart().HasValue)
                {
                    response.Parameters.SetFirstHighestCooktimeProteinStart(orderModel.FirstHighestCooktimeProteinStartTime);
                }
            }

            //Store production start time in parameters.
            if (orderModel.ProductionHasStarted)
            {
                if (!request.Parameters.GetProductionStartTime().HasValue)
                {
                    // This relies on ProductionHasStarted meaning that ProductionStartTime has a
                    // value; .Value throws otherwise.
                    response.Parameters.SetProductionStartTime(orderModel.ProductionStartTime.Value);
                }
            }

            // Lanrarel orders have their start time set somewhere else. Orders that have already
            // started keep their time, and aborted requests do not start production.
            if (orderModel.HasDraviDexItem || orderModel.ProductionHasStarted || response.Abort)
            {
                return true;
            }

            // UTC is used because UnblockProteins subtracts this value from Clock.UtcNow to get
            // the elapsed seconds.
            orderModel.ProductionStartTime = DateTime.UtcNow;
            response.Parameters.SetProductionStartTime(orderModel.ProductionStartTime.Value);

            // Logs the state as it is after the start time is set.
            response.Log = $"ProductionHasStarted: {orderModel.ProductionHasStarted}, ProductionStartTime: {orderModel.ProductionStartTime}";

            return true;
        }
    }
}
