namespace TalvaBex.GMP
{
    /// <summary>
    /// CRC-16 (reflected polynomial 0xA001, start 0xFFFF), the same sum the command frames use.
    /// calc can be continued over a second buffer by passing the previous result.
    /// </summary>
    class Crc
    {
        internal ushort calc(byte[] data)
        {
            return calc(data, 0, data.Length, 0xFFFF);
        }

        internal ushort calc(byte[] data, ushort start)
        {
            return calc(data, 0, data.Length, start);
        }

        internal ushort calc(byte[] data, int offset, int len)
        {
            return calc(data, offset, len, 0xFFFF);
        }

        ushort calc(byte[] data, int offset, int len, ushort start)
        {
            int crc = start;
            for (int i = offset; i < offset + len; i++)
            {
                crc ^= data[i];
                for (int j = 0; j < 8; j++)
                {
                    if ((crc & 1) > 0)
                        crc = (crc >> 1) ^ 0xA001;
                    else
                        crc >>= 1;
                }
            }
            return (ushort)crc;
        }
    }
}
