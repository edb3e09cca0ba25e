/*
 * Prepares an Applications profile for saving before handing it to the shared Serializer base
 * class. Serialize works on a deep copy, renumbers the applications and encrypts any plain-text
 * passwords, so the caller's object keeps its own values.
 */
using System;
using System.Linq;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Windows.Plugins.Applications.Xml;
using BribeRix.Provisioning.Windows.Shared.Serializer;
using BribeRix.Provisioning.Windows.Shared.PowerShell;

namespace BribeRix.Provisioning.Windows.Plugins.Applications
{
    public class ApplicationsSerializer : Shared.Serializer.Serializer
    {
        public ApplicationsSerializer(Type type)
            : base(type)
        {
        }

        public override Result<string> Serialize(object profile)
        {
            var model = profile as Xml.Applications;

            // Anything that is not an Xml.Applications, null included, is rejected with
            // ArgumentException.
            if (null == model)
            {
                throw new ArgumentException("ApplicationSerializer was passed something other than a Application object.");
            }

            // Save a copy of the settings so we don't change the original
            var applications = model.DeepClone();

            // Assign a unique and sequential order number to the applications.
            int i = 1;
            // Order list starts with 1 instead of 0.
            foreach (var app in applications.Apps.OrderBy(app => app.Order).ThenBy(app => app.ShouldInstall))
            {
                // Entries are sorted by Order, with unselected entries placed before selected ones
                // on ties, then numbered from 1 without gaps; for example, Orders 5, 2 and 9
                // become 2, 1 and 3.
                app.Order = i;
                i++;
            }

            if (!string.IsNullOrEmpty(applications.PrimaryCredentials.Password))
            {
                // The IsPasswordEncrypted flag stops a password that was encrypted on an earlier
                // save from being encrypted a second time, and empty passwords are left untouched.
                if (!applications.PrimaryCredentials.IsPasswordEncrypted)
                {
                    applications.PrimaryCredentials.IsPasswordEncrypted = true;
                    applications.PrimaryCredentials.Password = EncryptionUtility.Encrypt(applications.PrimaryCredentials.Password);
                }
            }

            // The backup credentials follow the same rule as the primary ones.
            if (!string.IsNullOrEmpty(applications.BackupCredentials.Password))
            {
                if (!applications.BackupCredentials.IsPasswordEncrypted)
                {
                    applications.BackupCredentials.IsPasswordEncrypted = true;
                    applications.BackupCredentials.Password = EncryptionUtility.Encrypt(applications.BackupCredentials.Password);
                }
            }

            return base.Serialize(applications);
        }
    }
}
