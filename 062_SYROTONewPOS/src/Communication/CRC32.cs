using System;

namespace SYROTO.NewPOS.Communication {
    /// <summary>
    /// Table-driven CRC-32 using the reflected polynomial 0xEDB88320, processing one byte per step.
    /// </summary>
    internal sealed class CRC32 {
        private const Int32 BUFFER_SIZE = 1024;

        private UInt32[] crc32Table;

        public CRC32() {
            // initilize the array
            UInt32 ulPolynomial = 0xEDB88320;
            // One entry per possible byte value. The index expression in GetCrc32 is always below
            // 256 because both operands are masked to 8 bits.
            this.crc32Table = new UInt32[256];
            UInt32 i, j;

            for (i = 0; i < 256; i++) {
                UInt32 value = i;
                // Eight shift steps, one per bit of the byte, give that byte's table entry.
                for (j = 8; j > 0; j--) {
                    if ((value & 1) == 1) {
                        value = (value >> 1) ^ ulPolynomial;
                    } else {
                        value >>= 1;
                    }
                }
                this.crc32Table[i] = value;
            }
        }

        /// <summary>
        /// Calculates a CRC32 from binary string.
        /// </summary>
        /// <param name="stream">The binary string.</param>
        /// <param name="length">The length of the bytes</param>
        /// <returns>Returns the new crc32.</returns>
        public int GetCrc32(Byte[] stream, int length) {
            // The register starts with all bits set.
            UInt32 crc32Result = 0xFFFFFFFF;

            // Reads stream[0] up to stream[length - 1], so length must not exceed stream.Length or
            // indexing throws.
            for (Int32 cur = 0; cur < length; cur++) {
                crc32Result = ((crc32Result >> 8) ^ this.crc32Table[(stream[cur]) ^ ((crc32Result) & 0x000000FF)]);
            }

            // ~x equals -x - 1, so multiplying by -1 and subtracting 1 gives back x. The result is
            // the register's bits read as a signed Int32, with no final inversion. For example, a
            // register of 5 gives ~5 = -6, then 6, then 5.
            return (~(Int32)crc32Result * -1) - 1;
        }

    }
}
