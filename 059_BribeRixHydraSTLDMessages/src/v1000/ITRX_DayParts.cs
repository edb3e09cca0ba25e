/*
 * A bus event that names a schedule and gives it one start and end pair for each weekday. Each
 * weekday has its own interface type with the same two members, so code cannot loop over the seven
 * days through one type, and a change to one day's shape has to be repeated for the other six.
 */
using System;
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface ITRX_DayParts : IEvent, NServiceBus.IMessage
    {
        String name
        {
            get;
            set;
        }
        /// <summary>
        /// Nothing here requires any of the seven days to be set, so each may be null.
        /// </summary>
        BribeRix.Hydra.STLD.Messages.v1000.IDayPartMonday dayPartMonday
        {
            get;
            set;
        }
        BribeRix.Hydra.STLD.Messages.v1000.IDayPartTuesday dayPartTuesday
        {
            get;
            set;
        }
        BribeRix.Hydra.STLD.Messages.v1000.IDayPartWednesday dayPartWednesday
        {
            get;
            set;
        }
        BribeRix.Hydra.STLD.Messages.v1000.IDayPartThursday dayPartThursday
        {
            get;
            set;
        }
        BribeRix.Hydra.STLD.Messages.v1000.IDayPartFriday dayPartFriday
        {
            get;
            set;
        }
        BribeRix.Hydra.STLD.Messages.v1000.IDayPartSaturday dayPartSaturday
        {
            get;
            set;
        }
        BribeRix.Hydra.STLD.Messages.v1000.IDayPartSunday dayPartSunday
        {
            get;
            set;
        }
    }
}
