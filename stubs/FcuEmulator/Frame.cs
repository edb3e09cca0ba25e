// Stand-in for the fiscal cash register unit (FCU): the command frame as the unit reads and
// writes it (STX, length, command id, data, CRC-16, ETX).
using System;
using System.IO;
using TalvaBex.Command;

namespace FcuEmulator
{
    /// <summary>
    /// One command frame. Requests arrive as the driver writes them (length and CRC high byte
    /// first); replies go out in the form the driver's reply parser reads (length low byte
    /// first).
    /// </summary>
    class Frame
    {
        const byte STX = 0x02;
        const byte ETX = 0x03;

        public byte CmdId;
        public byte[] Data = new byte[0];

        /// <summary>
        /// Reads the frame out of the command's TLV encoding (3-byte tag, BER length, frame).
        /// Throws InvalidDataException on a malformed frame or a CRC mismatch.
        /// </summary>
        public static Frame fromRequest(FPCommand cmd)
        {
            byte[] tlv = cmd.getTlvBytes();
            int pos = 3;
            int len = tlv[pos++];
            if (len == 0x81)
                len = tlv[pos++];
            else if (len == 0x82)
            {
                len = (tlv[pos] << 8) | tlv[pos + 1];
                pos += 2;
            }
            if (tlv.Length != pos + len)
                throw new InvalidDataException("TLV length mismatch");
            byte[] f = new byte[len];
            Array.Copy(tlv, pos, f, 0, len);

            if (f.Length < 7 || f[0] != STX || f[f.Length - 1] != ETX)
                throw new InvalidDataException("No STX/ETX");
            int dataLen = (f[1] << 8) | f[2];
            if (dataLen + 6 != f.Length)
                throw new InvalidDataException("Frame length mismatch");
            ushort crc = (ushort)((f[dataLen + 3] << 8) | f[dataLen + 4]);
            if (crc != Crc(f, 1, dataLen + 2))
                throw new InvalidDataException("CRC mismatch");

            Frame frame = new Frame();
            frame.CmdId = f[3];
            frame.Data = new byte[dataLen - 1];
            Array.Copy(f, 4, frame.Data, 0, frame.Data.Length);
            return frame;
        }

        /// <summary>
        /// The reply frame, handed to the driver's own parser.
        /// </summary>
        public FPCommand toReply()
        {
            int dataLen = Data.Length + 1;
            byte[] f = new byte[dataLen + 6];
            f[0] = STX;
            f[1] = (byte)dataLen;
            f[2] = (byte)(dataLen >> 8);
            f[3] = CmdId;
            Array.Copy(Data, 0, f, 4, Data.Length);
            ushort crc = Crc(f, 1, dataLen + 2);
            f[dataLen + 3] = (byte)crc;
            f[dataLen + 4] = (byte)(crc >> 8);
            f[dataLen + 5] = ETX;

            FPCommand reply = new FPCommand();
            reply.onRawDataRead(f);
            return reply;
        }

        /// <summary>
        /// CRC-16, reflected polynomial 0xA001, start 0xFFFF.
        /// </summary>
        static ushort Crc(byte[] b, int offset, int len)
        {
            int crc = 0xFFFF;
            for (int i = offset; i < offset + len; i++)
            {
                crc ^= b[i];
                for (int j = 0; j < 8; j++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
            }
            return (ushort)crc;
        }
    }
}
