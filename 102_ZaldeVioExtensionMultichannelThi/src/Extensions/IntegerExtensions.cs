/*
 * Narrows an int to ushort by clamping instead of wrapping.
 */
namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Extensions
{
    public static class IntegerExtensions
    {
        public static ushort ToUShort(this int integer)
        {
            // E.g. -5 gives 0 and 70000 gives 65535, where a plain cast would wrap.
            if (integer < 0)
            {
                return 0;
            }

            if (integer > ushort.MaxValue)
            {
                return ushort.MaxValue;
            }

            return (ushort) integer;
        }

        public static ushort? ToUShort(this int? integer)
        {
            // A null input stays null.
            return integer?.ToUShort();
        }
    }
}
