namespace ZaldeVio.Contracts.Reports
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The answer of the Reports service: the formatted report or the text of what went wrong.
    /// </summary>
    [DataContract]
    public class Response
    {
        [DataMember]
        public string Content { get; set; }
    }
}
