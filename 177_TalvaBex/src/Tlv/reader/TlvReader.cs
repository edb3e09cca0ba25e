/*
 * Base reader for TLV streams. A subclass supplies readTag and the ITLVCreator supplies the
 * element object. read then decodes the length and lets the element parse its own value from the
 * stream. The static helpers decode tags and lengths.
 */
using TalvaBex.Tlv.Exceptions;
using System;
using System.IO;
using System.Text;

namespace TalvaBex.Tlv.reader
{
    public abstract class TlvReader
    {
        protected ITLVCreator creator;

        public TlvReader(ITLVCreator creator)
        { this.creator = creator; }

        /// <summary>
        /// A first byte under 0x81 is the length itself; 0x81 takes the next byte; 0x82 takes the
        /// next two big-endian, so 0x82 0x01 0x2C gives 300 with lengthBytes 3.
        /// </summary>
        internal static ushort readTLVLenght(Stream stream,out int lengthBytes)
        {
            lengthBytes = 1;

            byte b2 = (byte)stream.ReadByte();
            if (b2 < 0x81)
            {
                return (ushort)b2;
            }
            byte b3 = (byte)stream.ReadByte();
            if (b2 == 0x81)
            {
                lengthBytes = 2;
                return (ushort)b3;
            }
            if (b2 == 0x82)
            {
                lengthBytes = 3;
                byte b4 = (byte)stream.ReadByte();
                int l = 0;
                l |= b3;
                l <<= 8;
                l |= b4;
                return (ushort)l;
            }
            //should never reach here
            lengthBytes = 0;
            // Any other first byte, including 0xFF from a stream at its end, consumes one more
            // byte and yields length 0 with lengthBytes 0.
            return (ushort)0;              
        }

        public abstract bool hasChild(uint ID);

        public abstract UInt32 readTag(Stream stream, out int tagBytes);

        /// <summary>
        /// The first byte read ends up highest: 0x12 0x34 0x56 gives 0x123456.
        /// </summary>
        public static uint readTLVTag(Stream stream)
        {
            UInt32 tag = 0x00;
            for (int i = 2; i >= 0; i--)
            {
                byte b = (byte)stream.ReadByte();
                tag |= (UInt32)b;
                if (i != 0)
                    tag <<= 8;
            }
           
            return tag;
        }

        /// <summary>
        /// Here the last array byte ends up highest, so {0x12,0x34,0x56} gives 0x563412; null or
        /// any length other than 3 gives 0.
        /// </summary>
        public static UInt32 readTag(byte[] tag)
        {
            if (tag == null)
                return 0x00;

            if (tag.Length != 3)
                return 0x00;



            UInt32 tmpTag = 0x00;
            for (int i = 2; i >= 0; i--)
            {
                byte b = tag[i];
                tmpTag |= (UInt32)b;

                if (i != 0)
                    tmpTag <<= 8;
            }
            return tmpTag;
        }


        //TAG L V sequency


        
        public TLVELement read(Stream stream,out int totalReadBytes)
        {
            totalReadBytes = 0;
            int sizeofTag;
            UInt32 tag = readTag(stream,out sizeofTag);
            
            // The element is created before the tag is validated, so the creator also receives
            // invalid tags.
            TLVELement retVal = creator.create(tag);

            // The exception message is the tag's bytes in hex, in BitConverter's machine byte
            // order.
            if (!TLVELement.isValidTag(tag))
                throw new InvalidTLVTagException(Tlvutil.ByteArrayToHexString(BitConverter.GetBytes(tag)));
            
            totalReadBytes += sizeofTag;

            int lenelemSize;
            ushort len = readTLVLenght(stream,out lenelemSize);
            totalReadBytes += lenelemSize;

            // The value length is counted here even though parseData reads the value: a 3-byte
            // tag, a 1-byte length and a 20-byte value give 24.
            totalReadBytes += len;

            retVal.parseData(stream,len,this);

            return retVal;
        }
    }
}
