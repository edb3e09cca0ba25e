/*
 * Monday's start and end are plain strings, with no format or ordering enforced.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IDayPartMonday
    {
        String start
        {
            get;
            set;
        }
        String end
        {
            get;
            set;
        }

    }
}
