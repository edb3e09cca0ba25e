using System;
using System.IO;

namespace TalvaBex.Tlv
{
    /// <summary>
    /// Base for all multi TlvElements
    /// like GMPCommandRequest, there is no data as a raw data, instead it has child Tlvelements as its children
    /// </summary>
    public class CompositeTlvElement:TLVELement
    {
        public CompositeTlvElement(UInt32 ID)
            : base(ID)
        { }

        /// <summary>
        /// Length is the sum of the children's full encodings; it is 0 when there are no children.
        /// </summary>
        public override int getRawDataLen()
        {
           
            int result = 0;
            for (int i = 0; i < Children.Count; i++)
            {
                result += Children[i].getFullLen();
            }

            return result; 
        }

        public override void writeMessageData(System.IO.Stream stream)
        {
            for (int i = 0; i < Children.Count; i++)
            {
                   Children[i].write(stream);
            }


        }

        /// <summary>
        /// Composite elements are built from children, so raw data must never reach them.
        /// </summary>
        public override void onRawDataRead(byte[] data)
        {
            throw new InvalidOperationException("Composite Tlv element onrawdataread cannot be called");
        }

        public override void writeDataOnly(Stream stream)
        {
            writeMessageData(stream);
        }
    }
}
