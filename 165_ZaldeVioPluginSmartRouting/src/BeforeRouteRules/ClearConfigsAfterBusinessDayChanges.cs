/*
 * Detects the first request of a new business day, stores that day and resets per-day adjustments
 * unless the config says to keep them. The current day is read lazily from persistence on the
 * first ShouldRun and then kept in memory. Run updates both copies, so later requests for the same
 * day no longer trigger it.
 */
using System;
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.TalvoNo.Messages;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.SmartRouting.Dump;
using ZaldeVio.Plugin.SmartRouting.Helpers;
using ZaldeVio.Plugin.SmartRouting.Persistence;

namespace ZaldeVio.Plugin.SmartRouting.BeforeRouteRules
{
	[Export(typeof (IBeforeRouteRule))]
	public class ClearConfigsAfterBusinessDayChanges : BeforeRouteRuleBase
	{
		/// <summary>
		/// Dumper and Logger hold empty implementations until the imports replace them.
		/// </summary>
		public ClearConfigsAfterBusinessDayChanges()
		{
			Dumper = EmptyDumper.Instance;
			Logger = EmptyLogger.Instance;
		}

		[Import]
		public ISmartRoutingPersistence SmartRoutingPersistence { get; set; }

		[Import]
		public IGalleDorConfigHelper GalleDorConfigHelper { get; set; }

		[Import]
		public IDumper Dumper { get; set; }

		[Import]
		public ILogger Logger { get; set; }

		[Import]
		public IMessageHub MessageHub { get; set; }

		private DateTime CurrentBusinessDay { get; set; }

		[Import]
		public Config Config { get; set; }

		public override bool ShouldRun(BeforeRouteHookRequest request)
		{
			// DateTime.MinValue marks a day not yet loaded from persistence.
			if (CurrentBusinessDay == DateTime.MinValue)
			{
				CurrentBusinessDay = SmartRoutingPersistence.GetCurrentBusinessDay();
			}
			// Only a strictly later day triggers Run; a request with an equal or earlier day
			// leaves the state untouched.
			return request.BusinessDay > CurrentBusinessDay;
		}

		public override bool Run(BeforeRouteHookRequest request, BeforeRouteHookResponse response)
		{
			var log = $"Changing smart routing business day to: {request.BusinessDay:yyyy-MM-dd}";
			Logger.WriteDebug(log);

			Dumper.StartEvent(request.Order.OrderKey, 0, "ChangeBusinessDay");
			try
			{
				// The in-memory day changes before persistence, so if persisting throws, this
				// instance still treats the day as switched.
				CurrentBusinessDay = request.BusinessDay;
				SmartRoutingPersistence.SetCurrentBusinessDay(CurrentBusinessDay);

				if (!Config.PersistCookTimeAdjustments.Value)
				{
					GalleDorConfigHelper.ResetChanges();
				}

				if (!Config.PersistProteinAssignment.Value)
				{
					// Restoring assignments is left to whichever handler receives the published
					// message.
					MessageHub.PublishAsync(new RestoreAssignmentsMessage());
				}
			}
			finally
			{
				// The finally block closes the dump event even when persistence, the reset or the
				// publish throws.
				Dumper.EndEvent(request.Order.OrderKey, 0, log: log);
			}

			return true;
		}
	}
}
