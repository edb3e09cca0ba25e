/*
 * Keeps one subscriber's queued messages for a topic as documents in a persistence store,
 * alongside an in-memory sorted set of their ids that mirrors what is stored. Each document id is
 * a key prefix built from topic, subscriber and the failed flag, followed by the message id, so
 * the prefix keeps each instance's documents apart. Adds write to the store first and then record
 * ids, deletes drop ids first and then delete documents, and takes read ids from the set before
 * loading those documents. The set is filled from the store in the constructor and guarded by
 * locking on itself, while each store call opens and disposes its own session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Microkernel.Extensions.Persistence;
using ZaldeVio.Framework.Microkernel.Utility;
using ZaldeVio.Framework.Persistence;

namespace ZaldeVio.Framework.Microkernel.PubSub
{
    public class PersistedMessages<T> where T : QueuedMessage
    {
        private readonly IPersistence _persistence;

        private readonly string _prefix;

        /// <summary>
        /// SortedSet enumerates in ascending Guid order, so Take returns the lowest ids by Guid
        /// comparison, not the earliest added messages.
        /// </summary>
        private readonly SortedSet<Guid> _messageIds = new SortedSet<Guid>();

        public PersistedMessages([NotNull] IPersistence persistence, [NotNull] string topic, [NotNull] string subscriberId, bool failed)
        {
            if (persistence == null) { throw new ArgumentNullException(nameof(persistence)); }
            if (topic == null) { throw new ArgumentNullException(nameof(topic)); }
            if (subscriberId == null) { throw new ArgumentNullException(nameof(subscriberId)); }

            _persistence = persistence;
            _prefix = QueuedMessage.GetKeyPrefix(topic, subscriberId, failed);
            
            // Filling the set here makes Count and Take include messages stored before this
            // instance existed.
            GetCurrentStoredMessages();
        }

        public int Count
        {
            get
            {
                lock (_messageIds)
                {
                    return _messageIds.Count;
                }
            }
        }

        public void Add(T message)
        {
            // The id is recorded only after Store and SaveChanges return, so a failed write leaves
            // the set unchanged.
            WithSession(_ => _.Store(message, DocumentId(message.MessageId)));
            AddId(message);
        }

        public void Add(IEnumerable<T> messages)
        {
            // Turned into a list once so that storing and recording ids walk the same items.
            var messageList = messages.AsList();

            // All messages share one session and one SaveChanges call.
            WithSession(_ => messageList.ForEach(m => _.Store(m, DocumentId(m.MessageId))));
            AddId(messageList);
        }

        public IEnumerable<T> Take(int count)
        {
            // Taking does not remove ids, so messages stay until deleted. With five tracked ids,
            // Take(3) loads the first three in sorted order, and Take(0) opens no session.
            var documentIds = TakeDocumentIds(count);

            // Documents that are no longer in the store load as null and are filtered out, so the
            // result can hold fewer items than count.
            return documentIds.Any() == false
                ? Enumerable.Empty<T>()
                : WithSession(_ => _.Load<T>(documentIds).Where(m => m != null));
        }

        public bool Delete(Guid messageId)
        {
            // An untracked id returns false without touching the store.
            if (!Remove(messageId)) { return false; }

            WithSession(_ => _.DeleteById(DocumentId(messageId)));
            return true;
        }

        public int Delete(IEnumerable<Guid> ids)
        {
            // Only ids that were tracked come back, and a repeated id is removed only once. For
            // input {a, a, b} with a and b tracked, it returns {a, b} and the method returns 2.
            var deletedIds = Remove(ids);

            if (deletedIds.Count == 0) { return 0; }

            WithSession(_ => deletedIds.ForEach(id => _.DeleteById(DocumentId(id))));
            return deletedIds.Count;
        }

        public void Clear()
        {
            // The lock is held across both the store deletion and the set clear, so other set
            // operations wait until both finish.
            lock (_messageIds)
            {
                WithSession(_ => _messageIds.ForEach(id => _.DeleteById(DocumentId(id))));
                _messageIds.Clear();
            }
        }

        public async Task AddAsync(T message)
        {
            await WithAsyncSession(async _ => await _.StoreAsync(message, DocumentId(message.MessageId)));
            AddId(message);
        }

        public async Task AddAsync(IEnumerable<T> messages)
        {
            var messageList = messages.AsList();

            await WithAsyncSession(async _ =>
            {
                foreach (var m in messageList)
                {
                    await _.StoreAsync(m, DocumentId(m.MessageId));
                }
            });
            AddId(messageList);
        }

        public async Task<IEnumerable<T>> TakeAsync(int count)
        {
            var documentIds = TakeDocumentIds(count);

            return documentIds.Any() == false
                ? Enumerable.Empty<T>()
                : await WithAsyncSession(async _ => (await _.LoadAsync<T>(documentIds)).Where(m => m != null));
        }

        public async Task<bool> DeleteAsync(Guid messageId)
        {
            if (!Remove(messageId)) { return false; }

            // DeleteById is synchronous here, so it runs on a task, and WithAsyncSession then
            // saves the changes.
            await WithAsyncSession(session => TaskEx.Run(() => session.DeleteById(DocumentId(messageId))));
            return true;
        }

        public async Task<int> DeleteAsync(IEnumerable<Guid> ids)
        {
            var deletedIds = Remove(ids);

            if (deletedIds.Count == 0) { return 0; }

            // The batch delete is retried every 500 ms until it succeeds, because its ids have
            // already left the set.
            await PersistedMessages<T>.RetryForeverAsync(
                () => WithAsyncSession(session =>
                    {
                        deletedIds.ForEach(id => session.DeleteById(DocumentId(id)));
                        return Tasks.CompletedTask;
                    }),
                TimeSpan.FromMilliseconds(500));
            return deletedIds.Count;
        }

        private IList<string> TakeDocumentIds(int count)
        {
            lock (_messageIds)
            {
                // ToList runs the query while the lock is still held.
                return _messageIds
                    .Take(count)
                    .Select(DocumentId)
                    .ToList();
            }
        }

        private void AddId(T message)
        {
            lock (_messageIds)
            {
                _messageIds.Add(message.MessageId);
            }
        }

        private void AddId(IEnumerable<T> messageList)
        {
            lock (_messageIds)
            {
                messageList.ForEach(_ => _messageIds.Add(_.MessageId));
            }
        }

        private bool Remove(Guid messageId)
        {
            lock (_messageIds)
            {
                return _messageIds.Remove(messageId);
            }
        }

        private IList<Guid> Remove(IEnumerable<Guid> messageIds)
        {
            lock (_messageIds)
            {
                // Remove is called inside Where, so ToList has to force the whole sequence before
                // the lock is released.
                return messageIds.Where(_ => _messageIds.Remove(_)).ToList();
            }
        }

        /// <summary>
        /// Any exception is swallowed and followed by a wait of interval before the next call. The
        /// method returns only after a call succeeds.
        /// </summary>
        private static async Task RetryForeverAsync(Func<Task> function, TimeSpan interval)
        {
            while (true)
            {
                try
                {
                    await function();

                    return;
                }
                catch (Exception)
                {
                    await TaskEx.Delay(interval);
                }
            }
        }

        /// <summary>
        /// The action-based overload commits with SaveChanges and is used for writes. The
        /// result-returning overload below never saves and serves reads.
        /// </summary>
        private void WithSession(Action<IPersistenceSession> action)
        {
            using (var session = _persistence.OpenSession())
            {
                action(session);
                session.SaveChanges();
            }
        }

        private TResult WithSession<TResult>(Func<IPersistenceSession, TResult> func)
        {
            using (var session = _persistence.OpenSession())
            {
                return func(session);
            }
        }

        /// <summary>
        /// Mirrors the synchronous pair: after func completes, the changes are saved
        /// asynchronously.
        /// </summary>
        private async Task WithAsyncSession(Func<IAsyncPersistenceSession, Task> func)
        {
            using (var session = _persistence.OpenAsyncSession())
            {
                await func(session);
                await session.SaveChangesAsync();
            }
        }

        private async Task<TResult> WithAsyncSession<TResult>(Func<IAsyncPersistenceSession, Task<TResult>> func)
        {
            using (var session = _persistence.OpenAsyncSession())
            {
                return await func(session);
            }
        }

        private void GetCurrentStoredMessages()
        {
            using (var session = _persistence.OpenSession())
            {
                // The matching documents are read 128 at a time, page after page, so the set starts
                // with every stored message.
                var messages = session.LoadAllStartingWith<T>(_prefix, 128).Select(_ => _.MessageId).ToArray();
                lock (_messageIds)
                {
                    foreach (var m in messages)
                    {
                        _messageIds.Add(m);
                    }
                }
            }
        }

        /// <summary>
        /// The prefix is followed directly by the message id, with no separator added here.
        /// </summary>
        private string DocumentId(Guid messageId) => "{0}{1}".Fmt(_prefix, messageId);
    }
}
