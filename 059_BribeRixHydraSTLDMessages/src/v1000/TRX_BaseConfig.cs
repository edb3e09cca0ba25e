/*
 * Settable record grouping pos and pod strings with an IConfig and an IPOSConfig, which callers
 * build separately and assign; all start null.
 */
namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TRX_BaseConfig : ITRX_BaseConfig
    {
        public string pos { get; set; }
        public string pod { get; set; }
        public IConfig config { get; set; }
        public IPOSConfig posConfig { get; set; }
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
