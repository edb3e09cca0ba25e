/*
 * Customer details from the multichannel service. ToXml renders them as one CustomerInfo element
 * with ten attributes.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.PosContracts.Multichannel
{
    /// <summary>
    /// Represents the details of a customer.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CustomerInfo : ValleroResult
    {
        [DataMember]
        public Int32 Id { get; set; }

        [DataMember]
        public String FirstName { get; set; }

        [DataMember]
        public Int32? Gender { get; set; }

        [DataMember]
        public String LastName { get; set; }

        [DataMember]
        public String MiddleName { get; set; }

        [DataMember]
        public String NickName { get; set; }

        /// <summary>
        /// This is a nullable byte, so a month of birth can be absent; ToXml writes an absent month
        /// as 0.
        /// </summary>
        [DataMember]
        public Byte? MonthOfBirth { get; set; }

        [DataMember]
        public Int32? YearOfBirth { get; set; }

        [DataMember]
        public String PreferredLanguage { get; set; }

        [DataMember]
        public String Title { get; set; }

        public override XElement ToXml()
        {
            // XAttribute rejects null values, so null strings are written as empty and null
            // numbers as 0 through GetValueOrDefault. As a result, every attribute is always
            // present, and a missing Gender or year reads the same as 0.
            var root = new XElement("CustomerInfo",
                new XAttribute("customerID", Id),
                new XAttribute("firstName", FirstName ?? ""),
                new XAttribute("gender", Gender.GetValueOrDefault()),
                new XAttribute("lastName", LastName ?? ""),
                new XAttribute("middleName", MiddleName ?? ""),
                new XAttribute("nickName", NickName ?? ""),
                new XAttribute("monthOfBirth", MonthOfBirth.GetValueOrDefault()),
                new XAttribute("yearOfBirth", YearOfBirth.GetValueOrDefault()),
                new XAttribute("preferredLanguage", PreferredLanguage ?? ""),
                new XAttribute("title", Title ?? ""));
            return root;
        }
    }
}
