/*
 * Brings local databases up to date with a remote instance after failover, with every error logged
 * rather than thrown. SynchronizeDatabasesAsync reads the remote replication list and picks
 * databases that exist on both sides and replicate to this instance. It runs
 * SynchronizeDatabaseAsync on all of them at once. Each of those writes a checkpoint document on
 * the remote side, then polls the local copy every 500 ms until the replicated checkpoint appears.
 * Only the remote persistence is disposed here; the local one is passed in and left open.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel;
using ZaldeVio.Framework.Microkernel.DependencyResolver;
using ZaldeVio.Framework.Microkernel.Failover;
using ZaldeVio.Framework.Microkernel.Logging;
using ZaldeVio.Framework.Microkernel.Network;
using System.Collections.Generic;
using Raven.Client;

namespace ZaldeVio.Framework.Persistence
{
	public class FailoverPersistence : IFailoverPersistence
	{
		/// <summary>
		/// Format for the checkpoint id, filled with the remote instance name, so the checkpoint in
		/// every database gets the same id.
		/// </summary>
		private const string ReplicationCheckpointPrefix = "ReplicationCheckpoint/{0}";
		private readonly IRemoteInstancePersistence _remoteInstancePersistence;
		private readonly ILogger _log;
		private readonly string _localInstanceName;
		private readonly IExtendedPersistence _localInstancePersistence;

		public FailoverPersistence(IRemoteInstancePersistence remoteInstancePersistence, IExtendedPersistence localInstancePersistence, ILogger log, string localInstanceName)
		{
			_remoteInstancePersistence = remoteInstancePersistence;
			_localInstancePersistence = localInstancePersistence;
			_log = log;
			_localInstanceName = localInstanceName;
		}

		public async Task SynchronizeDatabasesAsync()
		{
			_log.WriteDebug("Performing databases synchronization...");

			try
			{
				// Failures that escape SynchronizeDatabasesInternalAsync, such as an unreachable
				// remote while reading the replication list, reach this helper with a count of 5
				// and a 3-second interval; per-database errors are caught inside and never reach
				// it.
				await Microkernel.Utils.ExecuteWithRetryAsync(SynchronizeDatabasesInternalAsync, 5, TimeSpan.FromSeconds(3));

				_log.WriteDebug("Databases synchronized!");
			}
			catch (Exception ex)
			{
				_log.WriteDebug("Error synchronizing databases on failover", ex);
				_log.Write(MicrokernelLogs.ErrorSynchronizingDatabasesOnFailover, new object[] {ex.Message});
			}
		}

		public void Dispose()
		{
			// Only the remote client is disposed, because the local persistence is handed in from
			// outside.
			if(_remoteInstancePersistence != null)
				_remoteInstancePersistence.Dispose();
		}

		private async Task SynchronizeDatabaseAsync(string database)
		{
			try
			{
				var checkpoint = new ReplicationCheckpoint();
				var checkpointId = ReplicationCheckpointPrefix.Fmt(_remoteInstancePersistence.RemoteInstanceName);
				_log.WriteDebug("Synchronization checkpoint for database {0} has been created with id: {1}".Fmt(database, checkpointId));

				using (var session = _remoteInstancePersistence.OpenSession(database))
				{
					// The checkpoint is written remotely so that its arrival in the local database
					// shows replication has caught up to this point.
					session.Store(checkpoint, checkpointId);
					session.SaveChanges();
				}

				ReplicationCheckpoint actualCheckpoint = LoadReplicationCheckpoint(database, checkpoint, checkpointId);
				while (actualCheckpoint == null)
				{
					// Give it a time to write the checkpoint to our local db
					await TaskEx.Delay(500);
					actualCheckpoint = LoadReplicationCheckpoint(database, checkpoint, checkpointId);
				}

				_log.WriteDebug("Database {0} has been synchronized".Fmt(database));
			}
			catch (Exception ex)
			{
				_log.WriteDebug("Synchronization with database {0} has failed. Reason: {1}".Fmt(database, ex.Message));
			}
		}

		private ReplicationCheckpoint LoadReplicationCheckpoint(string database, ReplicationCheckpoint checkpoint, string checkpointId)
		{
			using (var session = _localInstancePersistence.OpenSession(database))
			{
				var databaseCheckpoint = session.Load<ReplicationCheckpoint>(checkpointId);
				// A document under the id whose Id doesn't match the new checkpoint's Id counts as
				// not yet arrived, so polling continues.
				return databaseCheckpoint != null && databaseCheckpoint.Id == checkpoint.Id ? databaseCheckpoint : null;
			}
		}

		private async Task SynchronizeDatabasesInternalAsync()
		{
			ReplicationList replicationList;

			using (var session = _remoteInstancePersistence.OpenSession(DatabaseConventions.GetMicrokernelDatabaseName(_remoteInstancePersistence.RemoteInstanceName)))
			{
				replicationList = session.Load<ReplicationList>("ReplicationTargets/Microkernel");
			}

			if (replicationList == null)
			{
				_log.WriteDebug("No databases with active replication found on the remote instance");
				return;
			}

			// Example: local {A, B}, remote {B, C}, and B's replication entry contains this
			// instance's name: only B is synchronized.
			var syncTasks = _localInstancePersistence.DbCommands.GetAllDatabaseNames()
				.Intersect(_remoteInstancePersistence.DbCommands.GetAllDatabaseNames())
				.Where(db => replicationList.List.Where(d => d.Key.DatabaseName == db).Select(d => d.Value).Any(d => d.ContainsKey(_localInstanceName)))
				.Select(SynchronizeDatabaseAsync);

			// ToList starts every database task before they are awaited together.
			await TaskEx.WhenAll(syncTasks.ToList());
		}
	}
}
