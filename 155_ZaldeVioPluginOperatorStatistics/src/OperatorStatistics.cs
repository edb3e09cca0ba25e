/*
 * Keeps one counter record of reductions and promotions per operator and business day, and deletes
 * old records on a daily timer. Reads and updates each open a short session and find the record by
 * business day and operator id. An update either adds counts into the stored record or stores the
 * incoming object under a new key. OnStart creates the purge timer and re-creates it whenever the
 * system clock changes. OnStop and Dispose detach that handler and stop the timer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Microsoft.Win32;
using ZaldeVio.Contracts.OperatorStatistics;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Persistence;
using ZaldeVio.Plugin.OperatorStatistics.Util;

namespace ZaldeVio.Plugin.OperatorStatistics
{
	public class OperatorStatistics : OperatorStatisticsBase, IDisposable
	{
		/// <summary>
		/// Rows fetched and deleted per session; a page shorter than this ends the purge loop.
		/// </summary>
		private int DeletePageSize = 50;

		/// <summary>
		/// Soft cap checked after each page with &lt;=, so after 400 full pages (exactly 20000) one
		/// more page runs, allowing up to 20050 deletions per run.
		/// </summary>
		private int MaxDeletionsPerCycle = 20000;

		/// <summary>
		/// Retention window subtracted from today's date to get the purge cutoff.
		/// </summary>
		private TimeSpan maximumBackupTime;

		private ITimer purgeOldDataTimer;

		[Import]
		public ILogger Logger { get; set; }

		[Import]
		public IPersistence Persistence { get; set; }

		[Import]
		public IScheduler PurgeScheduler { get; set; }

		[Import]
		public ICalendarReference CalendarReference { get; set; }

		public override IEnumerable<LogDescriptor> LogTable {
			get {
				return Logs.Table;
			}
		}

		/// <summary>
		/// Logger and CalendarReference get defaults so the object works before composition;
		/// Persistence and PurgeScheduler have none and must be imported before any read, update or
		/// OnStart.
		/// </summary>
		public OperatorStatistics () : base ()
		{
			maximumBackupTime = TimeSpan.FromDays (3);
			Logger = EmptyLogger.Instance;
			CalendarReference = new DefaultCalendarReference ();
		}

		/// <summary>
		/// When nothing is stored, returns an unsaved object with only BusinessDay set, so
		/// OperatorId and the counts keep their defaults.
		/// </summary>
		public override OperatorStatisticData GetStatistics (DateTime businessDay, string operatorId)
		{
			using (var session = Persistence.OpenSession ()) {
				var persistedStatistic = GetPersistedOperatorStatistics (session, businessDay, operatorId);
				if (persistedStatistic != null)
					return persistedStatistic;
				return new OperatorStatisticData { BusinessDay = businessDay };
			}
		}

		public override void UpdateStatistics (OperatorStatisticData operatorStatistics)
		{
			using (var session = Persistence.OpenSession ()) {
				var persistedStatistics = GetPersistedOperatorStatistics (session, operatorStatistics.BusinessDay, operatorStatistics.OperatorId);
				if (persistedStatistics != null)
					PersistReductionPromotion (session, persistedStatistics, operatorStatistics);
				else
					PersistNewOperatorStatistics (session, operatorStatistics);
				session.SaveChanges ();
			}
		}

		private OperatorStatisticData GetPersistedOperatorStatistics (IPersistenceSession session, DateTime date, string operatorId)
		{
			// Matching uses exact DateTime equality, so a business day with a different time
			// component is treated as another record.
			return session.Query<OperatorStatisticData> ().FirstOrDefault (p => p.BusinessDay == date && p.OperatorId == operatorId);
		}

		/// <summary>
		/// Only Reductions and Promotions are merged, e.g. stored 3 reductions plus incoming 2
		/// gives 5; other incoming fields are ignored.
		/// </summary>
		private void PersistReductionPromotion (IPersistenceSession session, OperatorStatisticData persistedStatistics, OperatorStatisticData operatorStatistics)
		{
			persistedStatistics.Reductions += operatorStatistics.Reductions;
			persistedStatistics.Promotions += operatorStatistics.Promotions;
			session.Store (persistedStatistics);
		}

		private OperatorStatisticData PersistNewOperatorStatistics (IPersistenceSession session, OperatorStatisticData operatorStatistics)
		{
			string key = CreatePersistenceKey ();
			session.Store (operatorStatistics, key);
			return operatorStatistics;
		}

		private string CreatePersistenceKey ()
		{
			// Produces the prefix, a bar, then a new GUID, so each new record gets its own key.
			return "{0}|{1}".Fmt (Constants.PERSISTENCE_PREFIX, Guid.NewGuid ());
		}

		public override void OnStart ()
		{
			SetupPurgeScheduler ();
			// The static SystemEvents event keeps a reference to this instance until Dispose
			// removes the handler.
			SystemEvents.TimeChanged += OnSystemTimeChanged;
		}

		[ExcludeFromCodeCoverage]
		private void OnSystemTimeChanged (object sender, EventArgs e)
		{
			SetupPurgeScheduler ();
		}

		private void SetupPurgeScheduler ()
		{
			// Drops the previous timer first so a clock change does not leave two purge timers
			// running.
			DisposeTimer ();
			// A zero due time runs the first purge at once, then once a day; the logged 1 fills
			// the message's day count.
			purgeOldDataTimer = PurgeScheduler.CreateTimer ("PurgeOldOperatorStatistics", DeleteOlderStatistics, TimeSpan.FromMilliseconds (0), TimeSpan.FromDays (1));
			Logger.Write (Logs.PurgeInformation, 1);
		}

		private void DeleteOlderStatistics ()
		{
			// E.g. today minus three days; only records with BusinessDay strictly earlier are
			// deleted.
			var minimumDate = CalendarReference.GetCurrentDate () - maximumBackupTime;
			Logger.WriteDebug ("Deleting operator statistics older than {0}.".Fmt (minimumDate));
			try {
				var totalDeletion = 0;
				List<OperatorStatisticData> statisticsForPurge;
				do {
					// Each page has its own session and is saved before the next page is read, so
					// pages already saved remain deleted if a later one fails.
					using (var session = Persistence.OpenSession ()) {
						statisticsForPurge = TakeStatisticsForPurge (session, minimumDate);
						statisticsForPurge.ForEach (sale => session.Delete (sale));
						session.SaveChanges ();
					}

					totalDeletion += statisticsForPurge.Count;

					// Waits five seconds after every page, including the last.
					System.Threading.Thread.Sleep (5000);
				} while (statisticsForPurge.Count == DeletePageSize && totalDeletion <= MaxDeletionsPerCycle);

				Logger.Write (Logs.PurgeSuccess, totalDeletion, minimumDate);
			} catch (Exception ex) {
				Logger.Write (Logs.PurgeFailed, ex.Message);
				Logger.WriteDebug ("Failed to purge old operator statistics.", ex);
			}
		}

		private List<OperatorStatisticData> TakeStatisticsForPurge (IPersistenceSession session, DateTime minimumAge)
		{
			return session.Query<OperatorStatisticData> ()
			              .Where (p => p.BusinessDay < minimumAge)
			              .Take (DeletePageSize).ToList ();
		}

		public override void OnStop ()
		{
			Dispose ();
		}

		public void Dispose ()
		{
			SystemEvents.TimeChanged -= OnSystemTimeChanged;
			DisposeTimer ();
		}

		private void DisposeTimer ()
		{
			if (purgeOldDataTimer != null) {
				// Sets due time and period to -1 ms before disposing the timer.
				purgeOldDataTimer.Change (TimeSpan.FromMilliseconds (-1), TimeSpan.FromMilliseconds (-1));
				purgeOldDataTimer.Dispose ();
			}
		}
	}
}
