/*
 * Extends DraviDexSideState with a site-name string for the UI.
 */
using ZaldeVio.Contracts.TalvoNo.DraviDex;

namespace ZaldeVio.Plugin.GalleDor.UiMessages
{
    public class DraviDexSideData: DraviDexSideState
    {
        public string InternationalizedSiteName { get; set; }
    }
}
