/*
 * Keeps an in-memory map from promotion key to the source that holds it, for the whole process,
 * guarded by one lock object so callers on different threads, such as timer callbacks, cannot
 * interleave. Lock is idempotent for the same source and throws for a different one. Unlock
 * ignores keys it does not hold and throws when the source does not match.
 */
using System;
using System.Collections.Generic;
using SYROTO.Common.Logging;

namespace SYROTO.NewPOS.Barcodes
{
    public static class BarcodeLocksManager
    {
        /// <summary>
        /// There is at most one holder per key; an entry is removed only by Unlock called with the
        /// same source.
        /// </summary>
        static Dictionary<string, string> _locks = new Dictionary<string, string>();
        static object _barcodeLock = new object();


        public static void Lock(string promotionKey, string source)
        {
            lock (_barcodeLock)
            {
                if (_locks.ContainsKey(promotionKey))
                {
                    string lockedSource = _locks[promotionKey];
                    if (lockedSource != source)
                    {
                        throw new ApplicationException(string.Format("The barcode promotion key is locked by another source. Locked source: {0} / Tried source: {1}", lockedSource, source));
                    }

                    return;
                }

                _locks.Add(promotionKey, source);
            }
        }

        public static void Unlock(string promotionKey, string source)
        {
            lock (_barcodeLock)
            {
                if (!_locks.ContainsKey(promotionKey))
                {
                    return;
                }

                string lockedSource = _locks[promotionKey];
                if (lockedSource != source)
                {
                    throw new ApplicationException(string.Format("The barcode promotion key is locked by another source. Locked source: {0} / Tried source: {1}", lockedSource, source));
                }

                _locks.Remove(promotionKey);
            }
        }
    }
}
