using System;

namespace TalvaBex.Tlv.Exceptions
{
    public class InvalidTLVTagException : Exception
    {
        public InvalidTLVTagException(string message) : base("Invalid TLV tag: " + message) { }
    }

    public class TLVLengthException : Exception
    {
        public TLVLengthException(string message) : base(message) { }
    }

    public class GMPMessageParseException : Exception
    {
        public GMPMessageParseException(string message) : base(message) { }
    }
}
