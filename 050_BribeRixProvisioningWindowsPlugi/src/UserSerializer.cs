/*
 * Serializes a Users profile for saving while leaving the in-memory profile unchanged. It
 * deep-clones the profile, encrypts in the clone only the passwords flagged as changed, then hands
 * the clone to the shared base serializer. Passwords not flagged keep their current text.
 */
using System;
using BribeRix.Provisioning.Windows.Shared.Serializer;
using BribeRix.Provisioning.Windows.Shared.PowerShell;
using BribeRix.Provisioning.Portable.Core;

namespace BribeRix.Provisioning.Windows.Plugins.User
{
    public class UserSerializer : BribeRix.Provisioning.Windows.Shared.Serializer.Serializer
    {
        public UserSerializer(Type type) : base(type) { }

        /// <summary>
        /// Overrides the base Serialize call to make a deep clone of the profile and encrypt all the passwords in the deep clone.
        /// 
        /// Do not touch the original, in-memory profile; we need the unencrypted passwords in there for the provisioning plugin to read.
        /// </summary>
        public override Result<string> Serialize(object profile)
        {
            BribeRix.Provisioning.Windows.Plugins.User.Xml.Users userProfile = profile as BribeRix.Provisioning.Windows.Plugins.User.Xml.Users;
            if (userProfile == null)
            {
                // Unlike the scripter and provisioner, this class throws on a wrong profile type
                // instead of returning a failed Result.
                throw new ArgumentException("UserSerializer was passed something other than a Users object.");
            }

            // Don't touch the original profile here; we need it for the provisioner. Make a copy and serialize that.
            BribeRix.Provisioning.Windows.Plugins.User.Xml.Users copy = userProfile.DeepClone();

            foreach (Xml.User user in copy.UserList)
            {
                // Only users with PasswordChanged set are encrypted; the rest are written with
                // their Password text exactly as it stands in the clone.
                if (user.PasswordChanged)
                {
                    user.Password = EncryptionUtility.Encrypt(user.Password);
                }
            }

            return base.Serialize(copy);
        }
    }
}
