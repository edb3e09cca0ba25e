/*
 * Exposes the library's query statistics through the framework interface without copying them.
 * Each property reads the wrapped object when accessed, so values read after the query runs
 * reflect that run.
 */
using System;
using Raven.Client;

namespace ZaldeVio.Framework.Persistence
{
    internal class PersistenceQueryStatistics : IPersistenceQueryStatistics
    {
        private readonly RavenQueryStatistics _rs;

        public PersistenceQueryStatistics(RavenQueryStatistics rs)
        {
            _rs = rs;
        }

        public bool IsStale
        {
            get { return _rs.IsStale; }
        }

        public long DurationMilliseconds
        {
            get { return _rs.DurationMilliseconds; }
        }

        public int TotalResults
        {
            get { return _rs.TotalResults; }
        }

        public int SkippedResults
        {
            get { return _rs.SkippedResults; }
        }

        public DateTime Timestamp
        {
            get { return _rs.Timestamp; }
        }
    }
}
