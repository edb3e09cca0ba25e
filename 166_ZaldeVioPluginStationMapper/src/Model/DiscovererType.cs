/*
 * Kinds of mapping key; the controller puts their names into wizard query strings.
 */
namespace ZaldeVio.Plugin.StationMapper.Model
{
    public enum DiscovererType
    {
        Alias = 0x0,
        Ip = 0x1,
        Mac = 0x2
    }
}
