using System;

namespace TalvaBex.Tlv.comclass
{
    /// <summary>
    /// A TLV element with a UInt32 ID that can hold children looked up by ID; write and getData
    /// fill a caller's ByteArray passed by ref.
    /// </summary>
    public interface ITlvElementComInterop
    {
        UInt32 ID { get;}
        bool hasChild(UInt32 id);

        void addChild(ITlvElementComInterop tlv);

        ITlvElementComInterop getChild(UInt32 ID);

        void write(ref ByteArray array);

        String getAsString();

        void getData(ref ByteArray array);
    }
}
