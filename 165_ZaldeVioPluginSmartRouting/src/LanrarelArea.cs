/*
 * default(LanrarelArea) is NonLanrarel, because it holds the value zero.
 */
namespace ZaldeVio.Plugin.SmartRouting
{
    public enum LanrarelArea
    {
        NonLanrarel = 0,
        Grill = 1,
        Dress = 2,
        Expo = 3
    }
}
