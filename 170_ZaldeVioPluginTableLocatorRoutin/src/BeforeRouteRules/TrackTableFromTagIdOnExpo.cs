/*
 * Before-route rule that, for orders already held in the model repository, manages table locator
 * tracking and sets the formatted tag shown on the route. When the table service mode names a
 * locator device, it compares the request's tag with the tag stored on the order model. It
 * publishes stop and start messages through the message hub, and it forwards serve times while a
 * track is active. A stop message for a tag is only sent when no other order is still actively
 * tracking that tag. The order model is changed in place, and its tag is only overwritten after
 * the tracking step.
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
using ZaldeVio.Plugin.TableLocatorRouting.Helpers;
using ZaldeVio.Plugin.TableLocatorRouting.Model;

namespace ZaldeVio.Plugin.TableLocatorRouting.BeforeRouteRules
{
    [Export(typeof (IBeforeRouteRule))]
    public class TrackTableFromTagIdOnExpo : BeforeRouteRuleBase
    {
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

        /// <summary>
        /// Gives Logger a usable default in case no logger is imported.
        /// </summary>
        public TrackTableFromTagIdOnExpo()
        {
            Logger = EmptyLogger.Instance;
        }

        public override bool ShouldRun(BeforeRouteHookRequest request)
        {
            // Orders whose track sale status has none of the bits in SaleStatus.AllStatusMask are
            // ignored.
            if((request.Order.TrackSaleStatus & SaleStatus.AllStatusMask) == 0)
                return false;

            // IsEnabled.Value is only read after TableLocator is checked for null, so a missing
            // section turns the rule off instead of throwing.
            if(Config.TableLocator == null || !Config.TableLocator.IsEnabled.Value)
                return false;

            // Run depends on this check to get a non-null model from the repository.
            return ModelRepository.GetOrder(request.Order.OrderKey) != null;
        }

        public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
        {
            OrderModel orderModel = ModelRepository.GetOrder(request.Order.OrderKey);

            if (IsTableLocatorDevice(request))
            {
                TrackTableLocatorDevice(request, orderModel);
            }

            // This must run after tracking. Tracking compares the request tag with
            // orderModel.TagId, which this call overwrites with the new tag. Swapping the two
            // calls would make every tag change look like no change.
            SetTableTagId(request, orderModel, response);

            return true;
        }

        /// <summary>
        /// The mode is upper-cased before comparing, so "LocatorDevice" and "locatordevice" both
        /// match. A missing parameter gives false.
        /// </summary>
        private bool IsTableLocatorDevice(BeforeRouteHookRequest request)
        {
            var tableServiceMode = request.Parameters.GetTableServiceMode();
            return tableServiceMode != null && tableServiceMode.ToUpperInvariant() == "LOCATORDEVICE";
        }

        private void TrackTableLocatorDevice(BeforeRouteHookRequest request, OrderModel orderModel)
        {
            // The "[action]" placeholder is later replaced with "Stopped" or "Started". The tag
            // and table are captured now, before this method changes the model.
            var messageLog = "[action] Tracking of TagId {0} in Order {1} (TableId {2})".Fmt(orderModel.TagId, orderModel.OrderKey, orderModel.TableId ?? "not found yet");

            // Serve Details
            var serveTime = request.Parameters.GetServeTime();
            // Serve times are only sent while a track is started and not yet finished, and only
            // when both the order key and the serve time are non-blank.
            if (orderModel.IsTableLocatorTrackStarted && !orderModel.IsTableLocatorTrackFinished && !string.IsNullOrWhiteSpace(request.Order.OrderKey) && !string.IsNullOrWhiteSpace(serveTime))
            {
                SendServeTime(orderModel.TagId, request.Order.OrderKey, serveTime);
            }

            // True when the request carries a blank tag. This can trigger a stop for an order that
            // had a tag, and it blocks the start branch below.
            bool hasNewTableId = string.IsNullOrWhiteSpace(request.Order.TableTagId);

            // Stop Tracking on Order End
            bool stopOrderTracking = (Config.TableLocator.LocatorDeviceAfterBumpTracking.Value == false && request.Order.ProductionStatus.HasFlag(ProductionOrderStatus.OrderComplete)) || request.Order.ProductionStatus.HasFlag(ProductionOrderStatus.OrderVoided);
            // A stop only applies to an active track (started and not finished). It fires on order
            // end, or when the tag was removed from an order that had one.
            if ((stopOrderTracking || (hasNewTableId && !string.IsNullOrWhiteSpace(orderModel.TagId))) && orderModel.IsTableLocatorTrackStarted && !orderModel.IsTableLocatorTrackFinished)
            {
                // Tracking is per tag, and this order is still counted here because it is not yet
                // finished. For example, with two orders active on the same tag, the first to stop
                // only marks itself finished, and the second sends the stop message.
                if (ModelRepository.GetOrdersByTagId(orderModel.TagId).Count(t => t.IsTableLocatorTrackStarted && !t.IsTableLocatorTrackFinished) == 1)
                {
                    ToggleTracking(orderModel.TagId, false);
                }

                Logger.WriteDebug(messageLog.Replace("[action]", "Stopped"));
                // Marking the model finished prevents a second stop and blocks further serve-time
                // messages for this order.
                orderModel.IsTableLocatorTrackFinished = true;
            }

            // Start Tracking or Track TagId Change
            if (!stopOrderTracking && !hasNewTableId && (request.Order.TableTagId != orderModel.TagId))
            {
                // Clear TableId because the TagId changed
                orderModel.TableId = null;

                // Stop previous tracking
                if (!string.IsNullOrWhiteSpace(orderModel.TagId))
                {
                    // This is the same sole-active-tracker check, applied to the old tag, which
                    // the model still holds at this point. This branch sends a stop but does not
                    // set IsTableLocatorTrackFinished.
                    if (ModelRepository.GetOrdersByTagId(orderModel.TagId).Count(t => t.IsTableLocatorTrackStarted && !t.IsTableLocatorTrackFinished) == 1)
                    {
                        ToggleTracking(orderModel.TagId, false);
                        Logger.WriteDebug(messageLog.Replace("[action]", "Stopped"));
                    }
                }
                // The details for the start message are taken from the request's route parameters.
                var orderId = request.Parameters.GetOrderId();
                var nickname = request.Parameters.GetNickname();
                var businessDay = request.Parameters.GetBusinessDay();
                var saleDate = request.Parameters.GetSaleDate();
                var saleTime = request.Parameters.GetSaleTime();
                var shortCode = request.Parameters.GetShortCode();
                var longCode = request.Parameters.GetLongCode();
                var orderSrc = request.Parameters.GetOrderSrc();
                // The code depends on the order source. See generateOrderCode for the rules.
                var orderCode = generateOrderCode(shortCode, longCode, orderId, orderSrc);
                // The order-taker POS id is the part of OrderKey before the first ':'. For
                // example, "POS01:123" gives "POS01", and a key without ':' is used whole.
                ToggleTracking(request.Order.TableTagId, true, request.Order.OrderKey, orderId, orderCode, getFulfillmentType(orderSrc, request.Order.PodType), nickname, request.Order.OrderKey.Split(new[] {':'})[0], request.Order.TenderPos, businessDay, saleDate, saleTime);
                orderModel.IsTableLocatorTrackStarted = true;

                Logger.WriteDebug(messageLog.Replace("[action]", "Started"));
            }
        }

        /// <summary>
        /// Only order sources "1" and "2" get a code. The code is the short code followed by the
        /// long code, e.g. "A1" and "234" give "A1234". Without a short code, the order number is
        /// used and any long code is ignored. Any other or null source, or all-blank inputs, give
        /// an empty string.
        /// </summary>
        private string generateOrderCode(string shortCode, string longCode, string orderNumber, string orderSrc)
        {
            string result = "";
            if (string.Compare(orderSrc, "1") == 0 || string.Compare(orderSrc, "2") == 0)
            {
                if (!string.IsNullOrWhiteSpace(shortCode))
                {
                    result = shortCode;
                    if (!string.IsNullOrWhiteSpace(longCode))
                    {
                        result += longCode;
                    }
                }
                else if (!string.IsNullOrWhiteSpace(orderNumber))
                {
                    result = orderNumber;
                }
            }
            return result;
        }

        /// <summary>
        /// Source "1" maps to Mobile and "2" maps to Web. Otherwise a SelfOrder pod becomes Kiosk,
        /// and any other pod type uses its enum member name through the "G" format.
        /// </summary>
        private string getFulfillmentType(string orderSrc, PodType podType)
        {
            string fulfillmentType = "";
            if (string.Compare(orderSrc, "1") == 0)
            {
                fulfillmentType = "Mobile";
            }
            else if (string.Compare(orderSrc, "2") == 0)
            {
                fulfillmentType = "Web";
            }
            else if (podType == PodType.SelfOrder)
            {
                fulfillmentType = "Kiosk";
            }
            else
            {
                fulfillmentType = podType.ToString("G");
            }
            return fulfillmentType;
        }

        /// <summary>
        /// A non-blank request tag is saved on the model before formatting, so the helper formats
        /// the new tag. A blank tag clears the display but leaves the model's previous tag in
        /// place.
        /// </summary>
        private void SetTableTagId(BeforeRouteHookRequest request, OrderModel orderModel, BeforeRouteHookResponse response)
        {
            if (!string.IsNullOrWhiteSpace(request.Order.TableTagId))
            {
                orderModel.TagId = request.Order.TableTagId;
                string formattedTableTagId = TableLocatorHelper.FormatTableTagId(orderModel, request.Order.SaleType, Config.TableLocator.Template.Value);
                response.Parameters.SetTableTagIdDisplay(formattedTableTagId);
            }
            else
            {
                response.Parameters.SetTableTagIdDisplay(string.Empty);
            }
        }

        /// <summary>
        /// Stop calls pass only the tag and the false flag, so every order detail in the message
        /// stays null. Start calls fill in all the fields.
        /// </summary>
        private void ToggleTracking(string tagId, bool start, string orderKey = null, string orderNumber = null, string orderCode = null, string fulfillmentType = null, string customerName = null, string posIdOrderTaker = null, string posIdTender = null, string businessDay = null, string saleDate = null, string saleTime = null)
        {
            var message = new TableLocatorMessage
            {
                TagId = tagId,
                Track = start,
                OrderKey = orderKey,
                OrderNumber = orderNumber,
                OrderCode = orderCode,
                FulfillmentType = fulfillmentType,
                CustomerName = customerName,
                PosIdOrderTaker = posIdOrderTaker,
                PosIdTender = posIdTender,
                BusinessDay = businessDay,
                SaleDate = saleDate,
                SaleTime = saleTime,
            };

            MessageHub.PublishAsync(message);
        }

        /// <summary>
        /// Only the tag, order key and serve time are set. Track is left unassigned.
        /// </summary>
        private void SendServeTime(string tagId, string orderKey, string serveTime)
        {
            var message = new TableLocatorMessage
            {
                TagId = tagId,
                OrderKey = orderKey,
                ServeTime = serveTime,
            };

            MessageHub.PublishAsync(message);
        }
    }
}
