namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Exceptions
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a service fault that indicates some unexpected, non-database related error
    /// that involves further examination.
    /// </summary>
    [DataContract]
    public class UnexpectedInternalErrorFault : OffersServiceFault
    {
        /// <summary>
        /// Gets or sets the type of the inner exception as a human readable string.
        /// </summary>
        [DataMember]
        public string InnerExceptionType { get; set; }
    }
}
