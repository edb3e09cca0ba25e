/*
 * The header that IEvent attaches as tld: log version, store, business date, software version and
 * production status. All of them are strings, so dates and versions compare as text unless they
 * are parsed.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface ITLD
    {
        String logVersion
        {
            get;
            set;
        }
        String storeId
        {
            get;
            set;
        }
        String businessDate
        {
            get;
            set;
        }
        String swVersion
        {
            get;
            set;
        }
        String productionStatus
        {
            get;
            set;
        }
    }
}
