/*
 * Smallest mapping contract: every mapping exposes a settable string Id.
 */
namespace ZaldeVio.Plugin.StationMapper.Model
{
    public interface IMapping
    {
        string Id { get; set; }
    }
}
