/*
 * Computes the 16-bit table-driven CRC appended to every request sent to the agent. init_crc fills
 * a 256-entry table and calc_crc reads it, so init_crc must run first; the POS constructor does
 * this.
 */
using System;
using System.Text;

namespace JalreNia
{
    /* The CRC class implements a table based crc16.
    */
    public static class CRC
    {
        /// <summary>
        /// All zeros until init_crc runs; with that empty table calc_crc always returns zero.
        /// </summary>
        private static ushort[] crc_table = new ushort[256];
        public static void init_crc()
        {
            for (ushort index = 0; index <= 255; index++)
            {
                ushort xor_crc = index;

                // pre xor-ed and cast into ushort to get the final crc
                for (ushort jndex = 0; jndex <= 7; jndex++)
                {
                    ushort r = (ushort) (xor_crc & 1); //returns 0 or 1
                    if ( r  == 0)
                    {
                        xor_crc = (ushort)((xor_crc >> 1));
                    }
                    else
                    {
                        xor_crc = (ushort)(xor_crc >> 1);
                        xor_crc = (ushort)(xor_crc ^ (ushort) 0xA001);
                    }
                }
                crc_table[index] = xor_crc;
            }
        }

        // Full message is parsed and crc is calculated
        // returns byte array with 2 crc bytes.
        public static byte[] calc_crc(byte[] rec)
        {
            ushort crc = 0; ;

            for (ushort i = 0; i < rec.Length; i++)
            {
                // Shifting left then right by 8 inside a ushort clears the high byte, leaving a
                // table index from 0 to 255.
                ushort d = (ushort)(crc ^ (ushort)rec[i]);
                d = (ushort)(d << 8);
                d = (ushort)(d >> 8);
                crc = (ushort)(crc >> 8);
                // xor crc with element in crc_table
                crc = (ushort) (crc ^ crc_table[d]);
            }

            // BitConverter writes bytes in host order, so on a little-endian machine the low CRC
            // byte comes first.
            return BitConverter.GetBytes(crc);
        }

    }
}
