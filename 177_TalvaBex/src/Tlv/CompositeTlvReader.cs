using System;
using System.IO;
using TalvaBex.Tlv.reader;

namespace TalvaBex.Tlv
{
    /// <summary>
    /// Reads a TLV message of 3-byte tags: an element whose tag has the constructed bit holds
    /// child elements, any other element raw data.
    /// </summary>
    public class CompositeTlvReader : TlvReader
    {
        public CompositeTlvReader()
            : base(new Creator())
        { }

        public override bool hasChild(UInt32 ID)
        {
            return TLVELement.isConstructedTag(ID);
        }

        public override UInt32 readTag(Stream stream, out int tagBytes)
        {
            tagBytes = 3;
            return readTLVTag(stream);
        }

        public TLVELement read(byte[] data)
        {
            int readBytes;
            return read(new MemoryStream(data), out readBytes);
        }

        class Creator : ITLVCreator
        {
            public TLVELement create(UInt32 TAG)
            {
                if (TLVELement.isConstructedTag(TAG))
                    return new CompositeTlvElement(TAG);
                return new SimpleTLVElement(TAG);
            }
        }
    }
}
