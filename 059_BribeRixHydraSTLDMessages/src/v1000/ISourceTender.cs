/*
 * A source code string and a double value, with no other members.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface ISourceTender
    {
        String sourceCode
        {
            get;
            set;
        }
        double sourceValue
        {
            get;
            set;
        }
    }
}
