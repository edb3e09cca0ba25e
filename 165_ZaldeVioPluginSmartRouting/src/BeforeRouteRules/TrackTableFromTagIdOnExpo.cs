/*
 * Handles expo requests, but only when the table locator config is enabled and the repository
 * already holds a model for the order. For those requests it keeps locator tracking in step with
 * the order's table tag and writes a formatted tag into the response parameters. Run loads the
 * order model. When the table service mode is a locator device, it stops or starts tracking by
 * publishing TableLocatorMessage through the message hub. The model's TagId and its started and
 * finished flags carry state between requests. SetTableTagId runs after tracking, so the tracking
 * step compares against the TagId stored by an earlier request before that value is overwritten.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Contracts.TableLocator;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.SmartRouting.Dump;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Helpers;
using ZaldeVio.Plugin.SmartRouting.Model;
using ZaldeVio.Plugin.SmartRouting.Model.Order;

namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
    [Export(typeof(IBeforeRouteRule))]
    public class TrackTableFromTagIdOnExpo : BeforeRouteRuleBase
    {
        public TrackTableFromTagIdOnExpo()
        {
            // Starts with the empty dumper and logger, so these properties hold an object until
            // imports assign them.
            Dumper = EmptyDumper.Instance;
            Logger = EmptyLogger.Instance;
        }

        [Import]
        public IMessageHub MessageHub { get; set; }

        [Import]
        public Config Config { get; set; }

        [Import]
        public IModelRepository ModelRepository { get; set; }

        [Import]
        public ITableLocatorHelper TableLocatorHelper { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IDumper Dumper { get; set; }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            if (!request.IsExpoRequest())
                return false;

            // Run later reads Config.TableLocator.Template, so this null check also guards that
            // access.
            if (Config.TableLocator == null || !Config.TableLocator.IsEnabled.Value)
                return false;

            // Run fetches the model again without a null check and relies on this test to ensure
            // it exists.
            return ModelRepository.GetOrder(request.Order.OrderKey) != null;
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            var orderModel = ModelRepository.GetOrder(request.Order.OrderKey);

            if (IsTableLocatorDevice(request))
                TrackTableLocatorDevice(request, orderModel);

            SetTableTagId(request, orderModel, response);

            return true;
        }

        private bool IsTableLocatorDevice(BeforeRouteHookRequest request)
        {
            var mode = request.Parameters.GetTableServiceMode();

            // Upper-casing makes the match case-insensitive; a null mode yields null, which
            // compares as false.
            return mode?.ToUpperInvariant() == "LOCATORDEVICE";
        }

        private void TrackTableLocatorDevice(BeforeRouteHookRequest request, OrderModel orderModel)
        {
            // The "[action]" placeholder is kept in the text and later replaced with "Stopped" or
            // "Started"; a null TableId shows as "not found yet".
            var action = "[action] Tracking of TagId {0} in Order {1} (TableId {2})"
                .Fmt(orderModel.TagId, orderModel.OrderKey, orderModel.TableId ?? "not found yet");

            // A whitespace-only tag counts as no tag.
            var noTableTagId = string.IsNullOrWhiteSpace(request.Order.TableTagId);

            var orderCancel = request.Order.ProductionStatus.HasFlag(ProductionOrderStatus.IsCancelled) ||
                              request.Order.ProductionStatus.HasFlag(ProductionOrderStatus.IsWrittenOff);

            // Stop when the order is cancelled or written off, or its tag was cleared, but only if
            // tracking was started for it and has not finished yet.
            if ((orderCancel || (noTableTagId && !string.IsNullOrWhiteSpace(orderModel.TagId))) && orderModel.IsTableLocatorTrackStarted && !orderModel.IsTableLocatorTrackFinished)
            {
                // The count includes this order, because its finished flag is still false here; a
                // result of 1 means no other order is tracking this tag.
                var tagIdTracking = ModelRepository.GetOrdersByTagId(orderModel.TagId)
                                                   .Count(a => a.IsTableLocatorTrackStarted && !a.IsTableLocatorTrackFinished);

                // Estou parando o Track e existe outra order com TagId tracking,
                // então não devo mandar o stop pq a outra order ainda esta aberta.
                if (tagIdTracking == 1)
                    ToggleTracking(orderModel.TagId, false);
                
                Dumper.StartEvent(orderModel.OrderKey, 0, "StopTrackTableFromTagIdOnExpo", new { orderCancel, request.Order.TableTagId, orderModel.TagId });
                Dumper.EndEvent(orderModel.OrderKey, 0, orderModel, action.Replace("[action]", "Stopped"));
                Logger.WriteDebug(action.Replace("[action]", "Stopped"));
                // Marking the order finished keeps this block from running again for it on later
                // requests.
                orderModel.IsTableLocatorTrackFinished = true;
            }
                

            // Fires when the request carries a tag that differs from the stored one. For example,
            // with stored "A" and request "B", tracking of A is stopped if only this order uses A,
            // then B is started. With no stored tag, B is just started.
            if (!orderCancel && !noTableTagId && orderModel.TagId != request.Order.TableTagId)
            {
                // Drops the TableId tied to the previous tag, so the model carries no stale table.
                orderModel.TableId = null;

                if (!string.IsNullOrWhiteSpace(orderModel.TagId))
                {
                    var tagIdTracking = ModelRepository.GetOrdersByTagId(orderModel.TagId)
                       .Count(a => a.IsTableLocatorTrackStarted && !a.IsTableLocatorTrackFinished);

                    // Unlike the block above, the finished flag is not set here, because the order
                    // keeps tracking under the new tag.
                    if (tagIdTracking == 1)
                    {
                        Dumper.StartEvent(orderModel.OrderKey, 0, "StopTrackTableFromTagIdOnExpo", new { request.Order.TableTagId, orderModel.TagId });

                        ToggleTracking(orderModel.TagId, false);
                        Dumper.EndEvent(orderModel.OrderKey, 0, orderModel, action.Replace("[action]", "Stopped"));
                        Logger.WriteDebug(action.Replace("[action]", "Stopped"));
                    }
                }

                Dumper.StartEvent(orderModel.OrderKey, 0, "StartTrackTableFromTagIdOnExpo", new { request.Order.TableTagId, orderModel.TagId });
                ToggleTracking(request.Order.TableTagId, true);
                orderModel.IsTableLocatorTrackStarted = true;
                Dumper.EndEvent(orderModel.OrderKey, 0, orderModel, action.Replace("[action]", "Started"));
                Logger.WriteDebug(action.Replace("[action]", "Started"));
            }
        }

        private void SetTableTagId(BeforeRouteHookRequest request, OrderModel orderModel, BeforeRouteHookResponse response)
        {
            if (!string.IsNullOrWhiteSpace(request.Order.TableTagId))
            {
                // The TagId stored here is what the next request's comparison in
                // TrackTableLocatorDevice reads.
                orderModel.TagId = request.Order.TableTagId;
                // The template comes from config and is reachable because ShouldRun checked
                // TableLocator for null.
                var tableTagId = TableLocatorHelper.FormatTableTagId(orderModel, request.Order.SaleType, Config.TableLocator.Template.Value);
                response.Parameters.SetTableTagIdDisplay(tableTagId);
            }
            else
            {
                // Only the display is cleared; orderModel.TagId keeps the old tag, so the stop
                // block can still use it.
                response.Parameters.SetTableTagIdDisplay(string.Empty);
            }
        }

        private void ToggleTracking(string tagId, bool start)
        {
            var message = new TableLocatorMessage
            {
                TagId = tagId,
                Track = start
            };

            // The returned value is neither awaited nor checked.
            MessageHub.PublishAsync(message);
        }
    }
}
