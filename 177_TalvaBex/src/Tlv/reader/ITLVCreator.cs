/*
 * Builds a TLVELement for a given UInt32 tag through its single create method.
 */
using System;

namespace TalvaBex.Tlv.reader
{
    public interface ITLVCreator
    {
        TLVELement create(UInt32 TAG);
    }
}
