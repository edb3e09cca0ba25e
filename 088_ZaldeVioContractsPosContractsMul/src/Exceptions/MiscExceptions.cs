/*
 * Two serializable exception types that carry only the base Exception state, with no message or
 * extra fields, so callers tell them apart by type alone.
 */
using System;
using System.Runtime.Serialization;


namespace ZaldeVio.Contracts.PosContracts.Multichannel.Exceptions
{
    [Serializable]
    public class NoChannelProviderException : Exception
    {
        public NoChannelProviderException()
            : base()
        {

        }


        /// <summary>
        /// Rebuilds the base state when a serialization formatter deserializes the exception.
        /// </summary>
        protected NoChannelProviderException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }




    }






    [Serializable]
    public class NoChannelProviderHandledRequestException : Exception
    {
        public NoChannelProviderHandledRequestException()
            : base()
        {

        }


        /// <summary>
        /// Rebuilds the base state when a serialization formatter deserializes the exception.
        /// </summary>
        protected NoChannelProviderHandledRequestException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }



    }

}
