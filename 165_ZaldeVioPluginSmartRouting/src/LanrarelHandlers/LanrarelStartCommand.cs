namespace ZaldeVio.Plugin.SmartRouting.LanrarelHandlers
{
    using System.ComponentModel.Composition;
    using System.Linq;
    using ZaldeVio.Contracts.TalvoNo;
    using ZaldeVio.Contracts.TalvoNo.DraviDex;
    using ZaldeVio.Framework;
    using ZaldeVio.Framework.Configuration;
    using ZaldeVio.Framework.Logging;
    using ZaldeVio.Plugin.SmartRouting.Dump;
    using ZaldeVio.Plugin.SmartRouting.Extensions;
    using ZaldeVio.Plugin.SmartRouting.Helpers;
    using ZaldeVio.Plugin.SmartRouting.Model;
    using ZaldeVio.Plugin.SmartRouting.Model.Order;
    using ZaldeVio.Plugin.SmartRouting.Scheduling;

    /// <summary>
    /// Handles a DraviDex start command: marks each listed protein as started and, once every
    /// highest-cook-time protein of the order has started, records the production start and
    /// schedules refreshes.
    /// </summary>
    [Export(typeof(ILanrarelStartCommand))]
    public class LanrarelStartCommand : ILanrarelStartCommand
    {
        /// <summary>
        /// Defaults keep the handler usable before composition; MEF imports replace Logger and
        /// Dumper, while Clock stays internal so tests can substitute it.
        /// </summary>
        public LanrarelStartCommand()
        {
            this.Logger = EmptyLogger.Instance;
            this.Dumper = EmptyDumper.Instance;
            this.Clock = SystemClock.Instance;
        }

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public ILanrarelCommandsHelper LanrarelCommandsHelper { get; set; }

        [Import]
        public IDumper Dumper { get; set; }

        [Import]
        public IOrderScheduler OrderScheduler { get; set; }

        [Import]
        public IModelRepository ModelRepository { get; set; }

        [Import]
        public Config Config { get; set; }

        internal IClock Clock { get; set; }

        public void Handle(DraviDexCommandMessage message)
        {
            // This section added to handle new MSG_LANRAREL_START message from Lanrarel.
            // We now append a list of orderkeys rather than a single order key.
            if (message.ProteinKeys.IsNullOrEmpty())
            {
                // A message without ProteinKeys falls back to the single ScheduledOrderkey, so
                // both message shapes go through the same loop.
                message.ProteinKeys = new System.Collections.Generic.List<string>
                {
                    message.ScheduledOrderkey
                };
            }
            // End section to handle new MSG_LANRAREL_START

            // The to-be-started order is first
            foreach (var draviDexOrderKey in message.ProteinKeys)
            {
                if (!string.IsNullOrWhiteSpace(draviDexOrderKey))
                {
                    // The helpers read the key from the message, so ScheduledOrderkey is
                    // overwritten with each key in turn before they are called.
                    message.ScheduledOrderkey = draviDexOrderKey;
                    OrderModel order;
                    if (!this.LanrarelCommandsHelper.TryGetOrderModel(message, out order))
                    {
                        continue;
                    }

                    Model.Order.Protein draviDexProteinId;
                    if (!this.LanrarelCommandsHelper.TryGetProteinId(message, order, out draviDexProteinId))
                    {
                        continue;
                    }

                    // The started flag is set and the store is requested before the highest-time
                    // checks below, so those checks already see this protein as started. The store
                    // call is not awaited.
                    draviDexProteinId.HasStarted = true;
                    this.ModelRepository.StoreOrderAsync(order);

                    System.Collections.Generic.List<Model.Order.Protein> allDraviDexProteinIds;
                    if (!this.LanrarelCommandsHelper.TryGetProteinIds(message, order, out allDraviDexProteinIds))
                    {
                        continue;
                    }

                    if (order.ProteinList
                        .Where(a => a.HasHighestCookTime).Any(a => a.HasStarted))
                    {
                        // The start time is recorded only while it is not yet set, so only the
                        // first highest-cook-time protein to start writes it.
                        if (!(order.FirstHighestCooktimeProteinStartTimeIsSet && (
                            (!order.FirstHighestCooktimeProteinStartTime.HasValue
                             || order.FirstHighestCooktimeProteinStartTime != default(System.DateTime)))
                            ))
                        {
                            // Only the FIRST_PROTEIN_STARTED setting records the first start time
                            // and schedules an immediate refresh; other settings skip both.
                            if (this.Config.TriggerDressMonitorRouting.Value == "FIRST_PROTEIN_STARTED")
                            {
                                // if one of the first highest cook time proteins was first to start (no other started before)
                                order.FirstHighestCooktimeProteinStartTime = this.Clock.UtcNow;

                                // finalize to allow all proteins time to start, and there we can decide
                                // whether we can release the order
                                this.OrderScheduler.ScheduleRefresh(order, 0, ScheduleTrigger.FirstHighestCookingTimeProteinStarted);
                            }
                        }
                    }

                    // The message's own protein list can be complete while the order model still
                    // has unstarted highest-time proteins, so both lists are checked before
                    // production starts.
                    if (allDraviDexProteinIds.Where(a => a.HasHighestCookTime).All(a => a.HasStarted))
                    {
                        // Make sure that all remaining protein ids with highest time are started (in the smart routing model)
                        if (
                            !order.ProteinList.Where(a => a.HasHighestCookTime).All(a => a.HasStarted))
                        {
                            this.Logger.WriteDebug(
                                "Order '{0}' is still waiting for the last protein with highest time to start"
                                    .Fmt(order.OrderKey));
                        }
                        else if (!order.ProductionHasStarted || order.ShouldResetLanrarel)
                        {
                            // Report that an event happened at time now.
                            this.Dumper.StartEvent(
                                order.OrderKey, 0, "LanrarelStart", message);

                            // Create our message to the logfile
                            var logMessage =
                                "Started production of order {0} due to GalleDor START command"
                                    .Fmt(order.OrderKey);
                            // EndEvent sits in finally so the event started above is always
                            // closed, even when scheduling throws.
                            try
                            {
                                this.Logger.WriteDebug(logMessage);

                                // Initialize production start time
                                order.ProductionStartTime = this.Clock.UtcNow;
                                // Clearing ShouldResetLanrarel means a repeated start command will not
                                // restart production unless it is set again.
                                order.ShouldResetLanrarel = false;

                                // First, output the current order.
                                // This function outputs both the timer and router ticks.
                                // We have to call it so that things don't look weird.
                                this.OrderScheduler.ScheduleRefresh(order, 0, false);

                                // Then, wait for items with respect to the unblock time
                                order.ProteinList
                                    .Where(a => !a.HasStarted && !a.WasUnblocked)
                                    .GroupBy(a => a.UnblockTime)
                                    .Each(a =>
                                    {
                                        // Proteins that share an unblock time get a single refresh
                                        // at that offset, e.g. unblock times 0, 30, 30 give two
                                        // refreshes, at 0 and 30.
                                        this.OrderScheduler.ScheduleRefresh(order, a.Key, false);
                                    });
                            }
                            finally
                            {
                                // Finalize our logfile entry
                                this.Dumper.EndEvent(order.OrderKey, 0, null, logMessage);
                            }
                        }
                    }
                }
            }
        }
    }
}
