/*
 * Maps tags read from a command response to element objects and hands its one ICipherable to each
 * element that takes it. _STR command requests get a cipher-aware FPCommand, listed responses a
 * GMPCommandResponse inside a CryptoDecorator, plain requests a bare FPCommand, and anything else
 * a SimpleTLVElement.
 */
using TalvaBex.Command;
using TalvaBex.Crypto;
using TalvaBex.GMP.TopLevelMessages;
using TalvaBex.Tlv;
using TalvaBex.Tlv.reader;
using System;

namespace TalvaBex.GMP.reader
{
    class CommandResponseCreator:ITLVCreator
    {

        ICipherable cypherable;


        internal CommandResponseCreator(ICipherable cypherable)
        {
            this.cypherable = cypherable;
        }
       

        public TLVELement create(UInt32 TAG)
        {
            
            if(TAG == (uint)TLV_TAG.COMMANDREQUEST)
            {
                return new FPCommand();
            }
            else if(TAG == (uint)TLV_TAG.COMMANDREQUEST_STR)
            {
                FPCommand f = new FPCommand(cypherable);
                f.ID = TAG; // to make the command mode encrypted
                return f;
            }
            else if(GMPCommandResponse.isCommandResponse(TAG))
            {
                return new CryptoDecorator(new GMPCommandResponse(TAG), cypherable);
            }
            else
                return new SimpleTLVElement(TAG);
        }
    }
}
