/*
 * Creates TLV elements by numeric id, either as composites or as leaves holding data, or builds
 * them from bytes; clear takes the element reference by ref.
 */
using System;

namespace TalvaBex.Tlv.comclass
{
    public interface ITlvComFactory
    {
        ITlvElementComInterop createComposite(UInt32 id);

        ITlvElementComInterop createLeaf(UInt32 id,ByteArray  data);

        ITlvElementComInterop createFrom(ByteArray data);

        void clear(ref ITlvElementComInterop obj);
    }  
}
