/*
 * Serializable record of one audit-trail entry, carrying who acted, when, at which security level
 * and what event occurred, all as plain strings.
 */
namespace ZaldeVio.Contract.Biometric.Entity
{
    using System.Runtime.Serialization;

    /// <summary>
    /// With DataContract present, DataContractSerializer writes only the DataMember-marked
    /// properties, while Serializable also allows runtime binary serialization of the class.
    /// </summary>
    [System.Serializable][DataContract]
    public class AuditTrailLog
    {
        [DataMember]
        public string AuditLogId { get; set; }
        [DataMember]
        public string BosId { get; set; }
        [DataMember]
        public string WindowUsername { get; set; }
        /// <summary>
        /// Date, Time and TimeZone are separate unvalidated strings, so any format the caller
        /// supplies is kept as sent.
        /// </summary>
        [DataMember]
        public string Date { get; set; }
        [DataMember]
        public string Time { get; set; }
        [DataMember]
        public string TimeZone { get; set; }
        [DataMember]
        public string UserId { get; set; }
        [DataMember]
        public string UserName { get; set; }
        [DataMember]
        public string SecurityLevel { get; set; }
        [DataMember]
        public string UserType { get; set; }
        [DataMember]
        public string Status { get; set; }
        [DataMember]
        public string AuditTrailEvent { get; set; }
        [DataMember]
        public string TermAndConditions { get; set; }
        [DataMember]
        public string AuditTrailDescription { get; set; }
    }
}
