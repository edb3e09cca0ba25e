/*
 * Each extension method returns a struct that enters a ReaderWriterLockSlim mode in its
 * constructor and exits it in Dispose, for use as using (rw.WithReadLock()) { ... }. The lock is
 * already held when the method returns, and it is released when the using block ends, even if the
 * block throws. Each acquisition must be disposed exactly once.
 */
using System;
using System.Threading;

namespace ZaldeVio.Framework.Microkernel.Threading
{
    /// <summary>
    /// Extension methods for the <see cref="ReaderWriterLockSlim"/>
    /// </summary>
    public static class ReaderWriterLockSlimExtensions
    {
        public static ReadLock WithReadLock(this ReaderWriterLockSlim @lock)
        {
            return new ReadLock(@lock);
        }

        public static WriteLock WithWriteLock(this ReaderWriterLockSlim @lock)
        {
            return new WriteLock(@lock);
        }

        public static UpgradeableReadLock WithUpgradeableReadLock(this ReaderWriterLockSlim @lock)
        {
            return new UpgradeableReadLock(@lock);
        }
    }

    /// <summary>
    /// Copying this struct copies the lock reference, so disposing two copies exits the lock twice.
    /// </summary>
    public struct ReadLock : IDisposable
    {
        private readonly ReaderWriterLockSlim _lock;

        public ReadLock(ReaderWriterLockSlim @lock)
        {
            _lock = @lock;
            @lock.EnterReadLock();
        }

        public void Dispose()
        {
            // A default(ReadLock) has a null lock, so disposing it does nothing.
            _lock?.ExitReadLock();
        }
    }

    public struct UpgradeableReadLock : IDisposable
    {
        private readonly ReaderWriterLockSlim _lock;

        public UpgradeableReadLock(ReaderWriterLockSlim @lock)
        {
            _lock = @lock;
            // Only one thread at a time can hold upgradeable read mode; within it, WithWriteLock
            // upgrades to write mode.
            @lock.EnterUpgradeableReadLock();
        }

        public void Dispose()
        {
            _lock?.ExitUpgradeableReadLock();
        }
    }

    public struct WriteLock : IDisposable
    {
        private readonly ReaderWriterLockSlim _lock;

        public WriteLock(ReaderWriterLockSlim @lock)
        {
            _lock = @lock;
            @lock.EnterWriteLock();
        }

        public void Dispose()
        {
            _lock?.ExitWriteLock();
        }
    }
}
