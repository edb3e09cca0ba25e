/*
 * Holds a single mutable monitor state value in a class.
 */
using ZaldeVio.Contracts.TalvoNo.DraviDex;

namespace ZaldeVio.Plugin.SmartRouting.Wrappers
{
    public class MonitorStateWrapper
    {
        public MonitorState State;
    }
}
