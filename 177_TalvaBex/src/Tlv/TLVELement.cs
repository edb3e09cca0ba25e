using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TalvaBex.GMP;
using TalvaBex.Tlv.reader;

namespace TalvaBex.Tlv
{
    /// <summary>
    /// Simple elements carry raw data; group elements have 2-byte tags.
    /// </summary>
    public enum TLV_TAG_TYPE
    {
        SIMPLE_TAG,
        GRUOP_TAG
    }

    /// <summary>
    /// Tag ids the elements are created with by default.
    /// </summary>
    public enum ID_LIST : uint
    {
        ID_CMD = TLV_TAG.COMMANDREQUEST
    }

    /// <summary>
    /// Base of every TLV element: 3-byte big-endian tag (2 bytes for groups), BER length
    /// (1 byte below 0x81, else 0x81 nn or 0x82 nn nn), then the value. A tag whose first byte
    /// has the constructed bit (0x20) holds child elements, as in BER.
    /// </summary>
    public abstract class TLVELement
    {
        protected TLV_TAG_TYPE _type = TLV_TAG_TYPE.SIMPLE_TAG;
        private List<TLVELement> _children = new List<TLVELement>();

        protected TLVELement(UInt32 id)
        {
            ID = id;
        }

        public UInt32 ID { get; set; }

        public TLV_TAG_TYPE Type
        {
            get { return _type; }
        }

        public List<TLVELement> Children
        {
            get { return _children; }
        }

        public abstract int getRawDataLen();

        public abstract void writeMessageData(Stream stream);

        public abstract void onRawDataRead(byte[] data);

        public void addChild(TLVELement child)
        {
            if (child != null)
                _children.Add(child);
        }

        public void addChildren(IEnumerable<TLVELement> children)
        {
            foreach (TLVELement child in children)
                addChild(child);
        }

        public TLVELement getChildByTag(UInt32 tag)
        {
            return _children.FirstOrDefault(o => o.ID == tag);
        }

        public bool hasChild(UInt32 tag)
        {
            return getChildByTag(tag) != null;
        }

        /// <summary>
        /// The element's data as text in the driver's encoding.
        /// </summary>
        public string getData()
        {
            return System.Text.Encoding.GetEncoding(FCUConfig.FCUConfiguration.currentEncoding).GetString(getDataAsByteArray());
        }

        public static bool isValidTag(UInt32 tag)
        {
            return tag != 0 && tag < 0xFFFFFF;
        }

        internal static bool isConstructedTag(UInt32 tag)
        {
            return ((tag >> 16) & 0x20) != 0;
        }

        int getTagLen()
        {
            return _type == TLV_TAG_TYPE.GRUOP_TAG ? 2 : 3;
        }

        static int getLenLen(int len)
        {
            if (len < 0x81)
                return 1;
            if (len <= 0xFF)
                return 2;
            return 3;
        }

        public int getFullLen()
        {
            int len = getRawDataLen();
            return getTagLen() + getLenLen(len) + len;
        }

        public virtual void write(Stream stream)
        {
            if (_type == TLV_TAG_TYPE.GRUOP_TAG)
            {
                stream.WriteByte((byte)(ID >> 8));
                stream.WriteByte((byte)ID);
            }
            else
            {
                stream.WriteByte((byte)(ID >> 16));
                stream.WriteByte((byte)(ID >> 8));
                stream.WriteByte((byte)ID);
            }
            int len = getRawDataLen();
            if (len > 0xFFFF)
                throw new Exceptions.TLVLengthException("Tlv data too long: " + len);
            if (len < 0x81)
                stream.WriteByte((byte)len);
            else if (len <= 0xFF)
            {
                stream.WriteByte(0x81);
                stream.WriteByte((byte)len);
            }
            else
            {
                stream.WriteByte(0x82);
                stream.WriteByte((byte)(len >> 8));
                stream.WriteByte((byte)len);
            }
            writeDataOnly(stream);
        }

        public virtual void writeDataOnly(Stream stream)
        {
            writeMessageData(stream);
        }

        public byte[] getDataAsByteArray()
        {
            MemoryStream ms = new MemoryStream();
            writeDataOnly(ms);
            return ms.ToArray();
        }

        public byte[] getTlvBytes()
        {
            MemoryStream ms = new MemoryStream();
            write(ms);
            return ms.ToArray();
        }

        internal static byte[] readExactly(Stream stream, int len)
        {
            byte[] data = new byte[len];
            int read = 0;
            while (read < len)
            {
                int n = stream.Read(data, read, len - read);
                if (n <= 0)
                    throw new Exceptions.TLVLengthException("Stream ended after " + read + " of " + len + " bytes");
                read += n;
            }
            return data;
        }

        /// <summary>
        /// Reads len bytes of value: a group or constructed element reads them as children with the
        /// same reader, any other element takes them as raw data.
        /// </summary>
        internal virtual void parseData(Stream stream, int len, TlvReader reader)
        {
            byte[] data = readExactly(stream, len);
            if (_type == TLV_TAG_TYPE.GRUOP_TAG || (isConstructedTag(ID) && !(this is SimpleTLVElement)))
                parseChildren(data, reader);
            else
                onRawDataRead(data);
        }

        internal void parseChildren(byte[] data, TlvReader reader)
        {
            MemoryStream ms = new MemoryStream(data);
            while (ms.Position < ms.Length)
            {
                int readBytes;
                addChild(reader.read(ms, out readBytes));
            }
        }
    }

    public static class Tlvutil
    {
        public static string ByteArrayToHexString(byte[] data)
        {
            if (data == null)
                return "";
            return BitConverter.ToString(data).Replace("-", "");
        }
    }
}
