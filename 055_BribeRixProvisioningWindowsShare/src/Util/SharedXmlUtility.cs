using log4net;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Shared.PowerShell;
using BribeRix.Provisioning.Windows.Shared.Serializer;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace BribeRix.Provisioning.Windows.Shared.Util
{
    using Shared = BribeRix.Provisioning.Portable.Core.Xml.Shared;

    /// <summary>
    /// XML utility methods dealing with the "shared" profile XML section.
    /// This section is common to multiple provisioning steps.
    /// </summary>
    public static class SharedXmlUtility
    {
        private static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Loads the shared information from the profile document.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <returns>
        /// Result containing the shared section.
        /// </returns>
        public static Result<Shared> LoadSharedInformation(XDocument profile)
        {
            try
            {
                
            // The root is renamed "shared" to match the element name in the profile.
            var serializer = new XmlSerializer(typeof(Shared), new XmlRootAttribute("shared"));

            // Only direct children of the root are searched, and the first "shared" element is
            // used if there are several.
            var shared = profile.Root.Elements().FirstOrDefault(e => e.Name == "shared");

            if (shared == null)
            {
                return new Result<Shared>
                {
                    Success = false,
                    ErrorMessage = "XML file had no 'shared' element.",
                    Data = null
                };
            }

            // The element is written back out to text so the serializer can read it as its own
            // document.
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(shared.ToString())))
            {
                var sharedInfo = (Shared)serializer.Deserialize(stream);

                return new Result<Shared>
                    {
                        Success = true,
                        ErrorMessage = string.Empty,
                        Data = sharedInfo
                    };
            }

            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception loading shared profile section: {0}", ex);
                return new Result<Shared> {
                    Success = false,
                    ErrorMessage = "Error loading profile's 'shared' section. See log for details.",
                    Data = null
                };
            }
        }


        /// <summary>
        /// Saves the shared information to the profile XML document.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <param name="shared">The shared.</param>
        /// <returns></returns>
        public static Result SaveSharedInformation(XDocument profile, Shared shared)
        {
            try
            {
                var serializer = new Serializer.Serializer(typeof(Shared));

                //Update profile with encrypted passwords. We don't want any plain text passwords in the profile.
                if (!shared.AutologonCredentials.IsPasswordEncrypted)
                {
                    shared.AutologonCredentials.Password = EncryptionUtility.Encrypt(shared.AutologonCredentials.Password);
                    shared.AutologonCredentials.IsPasswordEncrypted = true;
                }

                if (!shared.DomainCredentials.IsPasswordEncrypted)
                {
                    shared.DomainCredentials.Password = EncryptionUtility.Encrypt(shared.DomainCredentials.Password);
                    shared.DomainCredentials.IsPasswordEncrypted = true;
                }

                var sharedSection = serializer.Serialize(shared);
                if (!sharedSection.Success)
                {
                    return sharedSection;
                }

                var element = XElement.Parse(sharedSection.Data);
                // Any existing "shared" element is removed and the new section is added in its
                // place, so the profile holds a single "shared" element for the loader to read.
                profile.Root.Elements().Where(e => e.Name == "shared").Remove();
                profile.Root.Add(element);

                return new Result { Success = true, ErrorMessage = string.Empty };
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception saving shared profile section: {0}", ex);
                return new Result<Shared>
                {
                    Success = false,
                    ErrorMessage = "Error saving profile's 'shared' section. See log for details.",
                    Data = null
                };
            }
        }
    }
}
