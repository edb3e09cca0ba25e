/*
 * A handler claims messages by tag through matches, then receives them through notify.
 */
using System;

namespace TalvaBex.Communication
{
    public interface ICallBackHandler: IProgressCallback
    {
        bool matches(UInt32 tag);

        void notify(Object message);
    }
}
