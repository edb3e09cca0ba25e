/*
 * Holds a TLV value as a raw byte array: its length is reported as the array length, its bytes are
 * written unchanged, and bytes read back replace it.
 */
using System;
using System.IO;

namespace TalvaBex.Tlv
{
    public class SimpleTLVElement : TLVELement
    {
        public byte[] data = null;

        public byte[] Data
        {
            get { return data; }
        }

        public SimpleTLVElement(UInt32 id)
            : base(id)
        {
        }

        public SimpleTLVElement(UInt32 id, byte[] data)
            : base(id)
        {
            this.data = data;
        }

        public override Int32 getRawDataLen()
        {
            // A null array counts as empty, so the length is 0 and writeMessageData writes
            // nothing.
            if (data == null)
                return 0;
            else
                return data.Length;
        }

        public override void writeMessageData(Stream stream)
        {
            if (data != null)
            {
                stream.Write(data, 0, data.Length);
            }
        }

        public override void onRawDataRead(byte[] data)
        {
            // Stores the caller's array reference itself, not a copy.
            this.data = data;
        }
    }
}
