/*
 * Handles one incoming command message passed in by the caller.
 */
using ZaldeVio.Contracts.TalvoNo.DraviDex;

namespace ZaldeVio.Plugin.SmartRouting.LanrarelHandlers
{
    public interface ILanrarelCommand
    {
        void Handle(DraviDexCommandMessage message);
    }
}
