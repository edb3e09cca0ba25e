/*
 * Converts between megabytes and bytes with 1024-based factors and tests a value against two
 * bounds.
 */
namespace ZaldeVio.Plugin.SystemMonitor.Extensions
{
    public static class LongExtensions
    {
        public static long MegabytesToBytes(this long value)
        {
            return value*1024*1024; // 1024 bytes = 1 kilobyte. And 1024 kilobytes = 1 megabyte.
        }

        public static long BytesToMegabytes(this long value)
        {
            // Integer division truncates, so 1,572,864 bytes (1.5 MB) gives 1.
            return value/1024/1024; // 1024 bytes = 1 kilobyte. And 1024 kilobytes = 1 megabyte.
        }

        public static bool IsInRange(this long value, long firstThreshold, long secondThreshold)
        {
            return value > firstThreshold && value < secondThreshold;
        }

        /// <summary>
        /// Both bounds are exclusive in both tests, so a value equal to either bound is neither in
        /// range nor out of range.
        /// </summary>
        public static bool NotInRange(this long value, long firstThreshold, long secondThreshold)
        {
            return value < firstThreshold || value > secondThreshold;
        }
    }
}
