/*
 * Data-contract types for enrolled users and for user lookups: UserInfo holds identity, security
 * level, up to ten finger scans and status, and UserInfoQueryParameter carries the filter fields
 * used when searching.
 */
namespace ZaldeVio.Contract.Biometric.Entity
{
    using System.Runtime.Serialization;

    #region Enumeration
    /// <summary>
    /// The Status properties below are plain strings, so nothing in these types ties them to this
    /// enum; its members take the default values 0 to 3.
    /// </summary>
    public enum UserInfoStatus
    { 
        Active, UnEnroll, Expired, Deleted
    }
    #endregion Enumeration

    [System.Serializable][DataContract]
    public class UserInfo
    {
        [DataMember]
        public string UserId { get; set; }
        [DataMember]
        public string UserName { get; set; }
        [DataMember]
        public string SecurityLevel { get; set; }
        /// <summary>
        /// Ten separate string slots hold finger scan data; each may be left null independently.
        /// </summary>
        [DataMember]
        public string FingerScanOne { get; set; }
        [DataMember]
        public string FingerScanTwo { get; set; }
        [DataMember]
        public string FingerScanThree { get; set; }
        [DataMember]
        public string FingerScanFour { get; set; }
        [DataMember]
        public string FingerScanFive { get; set; }
        [DataMember]
        public string FingerScanSix { get; set; }
        [DataMember]
        public string FingerScanSeven { get; set; }
        [DataMember]
        public string FingerScanEight { get; set; }
        [DataMember]
        public string FingerScanNine { get; set; }
        [DataMember]
        public string FingerScanTen { get; set; }
        [DataMember]
        public string DateOfEnrollment { get; set; }
        [DataMember]
        public string Status { get; set; }
    }

    /// <summary>
    /// Query fields are all optional strings plus a nullable limit, so a caller sets only the
    /// criteria it needs.
    /// </summary>
    [System.Serializable][DataContract]
    public class UserInfoQueryParameter
    { 
        [DataMember]
        public string UserId { get; set; }
        [DataMember]
        public string UserName { get; set; }
        [DataMember]
        public string Status { get; set; }
        [DataMember]
        public string SecurityLevel { get; set; }
        /// <summary>
        /// Without a Name on DataMember the wire name follows the property, so this member is
        /// serialized as lowercase limit, unlike its siblings.
        /// </summary>
        [DataMember]
        public int? limit { get; set; }
    }
}
