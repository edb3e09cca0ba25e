/*
 * Persisted entity for one stored STLD event, keeping the raw event XML with the fields used for
 * filtering and ordering.
 */
using System;
using System.Xml.Linq;

using ZaldeVio.Framework.Persistence;

namespace ZaldeVio.Plugin.StldDb
{
    [Entity]
    public class StldEventRecord
    {
        #region Properties

        [PersistenceKey]
        public int Key { get; set; }

        /// <summary>
        /// The persistence key doubles as the sequence that Query pages by and reports as
        /// checkPoint.
        /// </summary>
        public int Sequence { get { return Key; } }

        public DateTime BusinessDate { get; set; }

        public string PosId { get; set; }

        public int EventId { get; set; }

        public string EventType { get; set; }

        public string EventTime { get; set; }

        public XElement Event { get; set; }

        #endregion
    }
}
