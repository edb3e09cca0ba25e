/*
 * Defines the "StldEventRecordSubset" persistence index, which maps each StldEventRecord to its
 * business date, POS id, event type and sequence. The purge and both Query searches run against
 * this index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using ZaldeVio.Framework.Persistence;

namespace ZaldeVio.Plugin.StldDb
{
    public class StldEventRecordSubsetIndexDefinition  : PersistenceIndexDefinition<StldEventRecord>
    {
        #region Properties

        /// <summary>
        /// Single shared definition passed to every Search call.
        /// </summary>
        public static readonly StldEventRecordSubsetIndexDefinition Instance = new StldEventRecordSubsetIndexDefinition();

        #endregion

        #region Constructors

        public StldEventRecordSubsetIndexDefinition()
        {
            IndexName = "StldEventRecordSubset";

            // The projection copies Sequence, which is the record key, so queries can order and
            // filter by it.
            Map = (Expression<Func<IEnumerable<StldEventRecord>, IEnumerable>>)(documents => 
                        documents.Select(document => new StldEventRecordSubset 
                                                        {
                                                            BusinessDate = document.BusinessDate,
                                                            PosId = document.PosId,
                                                            EventType = document.EventType,
                                                            Sequence = document.Sequence
                                                        }));
        }
        #endregion
    }
}
