/*
 * Removes a trailing zero byte by returning the first count - 1 bytes, and sets the out flag when
 * it does so. Null, empty or non-zero-terminated arrays come back as the same array with the flag
 * false.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZaldeVio.Framework.Np6Messaging.Extensions
{
    public static class ByteArrayExtensions
    {
        public static IEnumerable<byte> TakeWithoutTerminationByte(this byte[] bytes, int count, out bool terminationByteSuppressed)
        {
            terminationByteSuppressed = false;

            if (bytes == null || bytes.Length < 1 || !bytes.Last().Equals(0))
                return bytes;

            terminationByteSuppressed = true;
            // For example, {0x41, 0x42, 0x00} with count 3 yields 0x41, 0x42. The cut depends on
            // count, not on the array length.
            return bytes.Take(count - 1);
        }
    }
}
