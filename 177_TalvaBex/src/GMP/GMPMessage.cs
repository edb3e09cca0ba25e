/*
 * Frames a top-level TLV element as a GMP message and reads one back. write emits a start byte, a
 * two-byte length, the 12-byte terminal serial, the element bytes, a CRC over serial plus element,
 * and an end byte. read parses the length, serial and element through the TlvReader given to the
 * second constructor. Use the element constructor for sending and the reader constructor for
 * receiving.
 */
using TalvaBex.FCUConfig;
using TalvaBex.Log;
using TalvaBex.Tlv;
using TalvaBex.Tlv.reader;
using TalvaBex.Util;
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace TalvaBex.GMP
{
    class GMPMessage
    {
        private const byte lrc = 0x02;

        internal bool write(Stream stream,out uint msgLen)
        {
            int HEADER_BYTES = sizeof(byte) + sizeof(ushort) + TERMINAL_SERI_NO_LEN + sizeof(ushort) + sizeof(byte);
            msgLen = 0;

            Crc crcObj = new Crc();
            ushort CRC = 0;


            try
            {
                BinaryWriter binaryWriter = new BinaryWriter(stream);

                // The MemoryStream over this buffer cannot grow, so an element that writes more
                // than getFullLen bytes throws, and write returns false.
                byte[] messageData = new byte[topLevelMessage.getFullLen()];

                ushort GMPlen = (ushort)(messageData.Length + TERMINAL_SERI_NO_LEN);

                binaryWriter.Write(lrc);
                binaryWriter.Write(GenericFunctions.shortToLE(GMPlen));

                // Needs at least 12 encoded serial bytes; a shorter serial throws here and write
                // returns false.
                binaryWriter.Write(terminalSeriNO, 0, TERMINAL_SERI_NO_LEN);

               CRC = crcObj.calc(terminalSeriNO);

                // The element is written twice: once to the output, and once into messageData so
                // the CRC continues over the same bytes after the serial.
                topLevelMessage.write(stream);

                MemoryStream memstream = new MemoryStream(messageData);
                topLevelMessage.write(memstream);
                CRC = crcObj.calc(memstream.ToArray(), CRC);
                binaryWriter.Write(GenericFunctions.shortToLE(CRC));
                binaryWriter.Write((byte)0x03);

                stream.Flush();
                // 6 is the start byte, two length bytes, two CRC bytes and the end byte; a 20-byte
                // element gives GMPlen 32 and a 38-byte frame.
                msgLen = (uint)(GMPlen + 6);
                    return true;

            }
            catch (Exception e)
            {
                LogWrapper.logExeption("ERROR WHILE CREATING GMP MSG", e);
                return false;
            }
        }

        private byte[] terminalSeriNO;
        public const int TERMINAL_SERI_NO_LEN = 12;

        public byte[] TerminalSerialNO
        { get { return terminalSeriNO; } }

        public TlvReader reader;

        public TLVELement topLevelMessage;//either response or request

        public GMPMessage(TLVELement tm)
        {
            topLevelMessage = tm;
            terminalSeriNO = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(FCUConfiguration.TerminalSeriNO);
        }



        public GMPMessage(TlvReader reader)
        {
            this.reader = reader;
            terminalSeriNO = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(FCUConfiguration.TerminalSeriNO);
        }

        internal void read(Stream stream)
        {
            // Starts at the length field, so the start byte must already be consumed; this method
            // reads neither the CRC nor the end byte.
            byte[] lenBytes = new byte[2];
            readFully(stream, lenBytes);
            ushort dataFieldLen = GenericFunctions.leByteToShort(lenBytes, 0);

            terminalSeriNO = new byte[TERMINAL_SERI_NO_LEN];
            readFully(stream, terminalSeriNO);

            int readbytes = 0;

            topLevelMessage = reader.read(stream,out readbytes);
        }

        /// <summary>
        /// Loops until the buffer is full and throws EndOfStreamException if the stream ends first.
        /// </summary>
        private static void readFully(Stream stream, byte[] buffer)
        {
            int offset = 0;
            while (offset < buffer.Length)
            {
                int n = stream.Read(buffer, offset, buffer.Length - offset);
                if (n <= 0)
                    throw new EndOfStreamException();
                offset += n;
            }
        }
    }
}
