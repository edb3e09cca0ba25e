/*
 * Extends RavenDB database commands with waiting for a database to load, creating and deleting
 * databases, and editing the database document held in the system database. Waiting pings lazily
 * with a document read until one succeeds or the timeout passes, and keeps the faults seen along
 * the way. Enabling, disabling and settings changes all patch the database document through
 * ForSystemDatabase. Hard deletion sends a raw DELETE to the admin endpoint, so it needs a
 * ServerClient.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using ZaldeVio.Framework.Microkernel.Utility;
using Raven.Abstractions.Data;
using Raven.Abstractions.Exceptions;
using Raven.Client;
using Raven.Client.Connection;
using Raven.Client.Extensions;
using Raven.Json.Linq;
using Raven.Client.Connection.Async;

namespace ZaldeVio.Framework.Persistence.Extensions
{
    public static class DatabaseCommandsExtensions
    {
        const string LoadTimeoutMessage = "Database named as '{0}' did not load within {1}.";
        const string InvalidOperationMessage = "Ensuring database existence requires a Server Client but got: ";
        const string DeleteDatabaseUri = "/admin/databases/{0}?hard-delete={1}";
        /// <summary>
        /// Minus one millisecond is the usual sentinel for an infinite wait. KeepPingingDatabase
        /// treats this value, and anything below it, as no limit.
        /// </summary>
        private static readonly TimeSpan InfiniteTimeSpan = new TimeSpan(0, 0, 0, 0, -1);

        /// <summary>
        /// Returns true once a ping succeeds within the timeout. The out parameter holds the faults
        /// of the attempts that were kept. A fault that indicates corruption is thrown instead of
        /// retried.
        /// </summary>
        public static bool TryWaitUntilDatabaseLoads(this IDatabaseCommands databaseCommands,
            TimeSpan timeout,
            out IEnumerable<Exception> exceptions)
        {
            // Each attempt is followed by a one-second sleep. The chain stops after the first
            // successful attempt, a corruption fault is converted to an Exception and thrown, and
            // only the last ten attempts are kept. ToList drives the whole loop, so all the
            // waiting happens here.
            var resultsOrExceptions = databaseCommands.KeepPingingDatabase(timeout)
                .Intercalate(roe => Thread.Sleep(TimeSpan.FromSeconds(1)))
                .TakeWhileIncludingFirstNonPassingEntry(roe => roe.IsFaulted)
                .ThrowWhen(roe => roe.Exception.IndicatesDatabaseCorruption(), roe => (Exception) roe)
                .TakeLast(10)
                .ToList();

            exceptions = resultsOrExceptions
                .Where(resultOrException =>
                    resultOrException.IsFaulted)
                .Select(resultOrException => resultOrException.Exception);

            // An empty list means the timeout ran out before any ping, and it counts as failure.
            return resultsOrExceptions.Any() && !resultsOrExceptions.Last().IsFaulted;
        }

        /// <summary>
        /// The identifier only feeds the error message. The collected faults become the inner
        /// exceptions of the AggregateException.
        /// </summary>
        public static void WaitUntilDatabaseLoads(this IDatabaseCommands databaseCommands,
            string identifier,
            TimeSpan timeout)
        {
            IEnumerable<Exception> exceptions;
            if (!databaseCommands.TryWaitUntilDatabaseLoads(timeout, out exceptions))
                throw new AggregateException(LoadTimeoutMessage.Fmt(identifier, timeout), exceptions);
        }

        /// <summary>
        /// only works with ServerClient
        /// </summary>
        public static void CreateDatabaseIfPossible(this IDatabaseCommands databaseCommands,
            DatabaseDocument databaseDocument)
        {
            // Other IDatabaseCommands implementations are skipped without an error, so the caller
            // cannot tell whether a database was created.
            if (databaseCommands is ServerClient)
                databaseCommands.CreateDatabase(databaseDocument);
        }

        public static JsonDocument GetDatabaseDocument(this IDatabaseCommands databaseCommands, string databaseName)
        {
            // Database documents live in the system database under an ID derived from the name.
            var ravenDatabaseId = databaseName.ToRavenDatabaseId();
            return databaseCommands.ForSystemDatabase().Get(ravenDatabaseId);
        }

        public static void DisableDatabase(this IDatabaseCommands databaseCommands, string databaseName)
        {
            databaseCommands.SetDatabaseDisabledFlag(databaseName, true);
        }

        public static void SetDatabaseSettings(this IDatabaseCommands databaseCommands, string databaseName,
            Dictionary<string, string> settings)
        {
            var ravenDatabaseId = databaseName.ToRavenDatabaseId();
            // A Set patch replaces the whole Settings property with this dictionary, so any key
            // missing from settings is dropped.
            databaseCommands.ForSystemDatabase().Patch(ravenDatabaseId, new[]
            {
                new PatchRequest
                {
                    Type = PatchCommandType.Set,
                    Name = "Settings",
                    Value = settings.ToRavenJObject()
                }
            });
        }

        public static void EnableDatabase(this IDatabaseCommands databaseCommands, string databaseName)
        {
            databaseCommands.SetDatabaseDisabledFlag(databaseName, false);
        }

        public static void DeleteDatabaseDocument(this IDatabaseCommands databaseCommands,
            string databaseName)
        {
            var ravenDatabaseId = databaseName.ToRavenDatabaseId();
            // A null etag deletes without a concurrency check. Only the database document is
            // removed.
            databaseCommands.ForSystemDatabase().Delete(ravenDatabaseId, null);
        }

        /// <summary>
        /// only works with ServerClient
        /// </summary>
        public static void DeleteDatabase(this IDatabaseCommands commands, string databaseName,
            bool hardDelete = true)
        {
            // The raw admin request needs CreateRequest, which only ServerClient offers. Any other
            // client fails at once, and its ToString goes into the message.
            var serverClient = commands.ForSystemDatabase() as ServerClient;
            if (serverClient == null)
            {
                throw new InvalidOperationException(InvalidOperationMessage + commands);
            }
            // Escaping keeps a name with spaces or slashes as a single path segment.
            var escapedDatabaseName = Uri.EscapeDataString(databaseName);
            serverClient.CreateRequest("DELETE", DeleteDatabaseUri.Fmt(escapedDatabaseName, hardDelete))
                .ExecuteRequest();
        }

        /// <summary>
        /// An endless lazy sequence bounded only by elapsed time. A ping runs only when the
        /// consumer pulls the next item, so the consumer's sleeps count toward the timeout.
        /// </summary>
        private static IEnumerable<ResultOrException<JsonDocument>> KeepPingingDatabase(
            this IDatabaseCommands databaseCommands, TimeSpan timeout)
        {
            // Example: TimeSpan.FromMilliseconds(-1) becomes TimeSpan.MaxValue, so pinging ends
            // only when the consumer stops pulling.
            timeout = timeout <= InfiniteTimeSpan ? TimeSpan.MaxValue : timeout;
            var stopwatch = Stopwatch.StartNew();

            while (stopwatch.Elapsed <= timeout)
            {
                // The document ID serves only as a probe. What matters is whether the call throws,
                // and the result records that as either a result or an exception.
                yield return
                    ResultOrException<JsonDocument>.From(() => databaseCommands.Get("NonexistentDocument"));
            }
        }

        /// <summary>
        /// Shared by DisableDatabase and EnableDatabase. Sets only the Disabled property and leaves
        /// the other properties as they are.
        /// </summary>
        private static void SetDatabaseDisabledFlag(this IDatabaseCommands databaseCommands, string databaseName, bool disabled)
        {
            var ravenDatabaseId = databaseName.ToRavenDatabaseId();
            databaseCommands.ForSystemDatabase().Patch(ravenDatabaseId, new[]
            {
                new PatchRequest
                {
                    Type = PatchCommandType.Set,
                    Name = "Disabled",
                    Value = disabled
                }
            });
        }
    }
}
