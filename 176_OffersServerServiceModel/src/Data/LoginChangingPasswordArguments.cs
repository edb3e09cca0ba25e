/*
 * Request carrying an email, its current password and a replacement password; none is marked
 * required, so an absent member simply arrives as null.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace OffersServer.ServiceModel.Data
{
    [DataContract]
    public class LoginChangingPasswordArguments
    {
        /// <summary>
        /// Email
        /// </summary> 
        [DataMember(Name = "userEmail")] 
        public string UserEmail { get; set; }

        /// <summary>
        /// Password
        /// </summary> 
        [DataMember(Name = "userPassword")] 
        public string UserPassword { get; set; }

        /// <summary>
        /// NewPassword
        /// </summary> 
        [DataMember(Name = "newUserPassword")] 
        public string NewUserPassword { get; set; }

    }
}
