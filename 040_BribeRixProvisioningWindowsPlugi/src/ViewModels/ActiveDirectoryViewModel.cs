/*
 * Connects the editor's bound fields to an Active Directory profile and the shared domain
 * credentials. Each setter writes straight into the underlying objects and raises a change
 * notification. The IDataErrorInfo indexer validates one field per call, updates that field's
 * error flag, and then combines all four flags into HasUiErrors. As a result, HasUiErrors reflects
 * the latest check of each field, so a field that the UI has not yet queried still holds its
 * earlier flag value.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Net.NetworkInformation;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Windows.Plugins.ActiveDirectory.Xml;
using BribeRix.Provisioning.Windows.Shared.ViewModels;

namespace BribeRix.Provisioning.Windows.Plugins.ActiveDirectory.ViewModels
{
    public class ActiveDirectoryViewModel : PluginViewModelBase, IDataErrorInfo
    {
        #region Fields

        /// <summary>
        /// A wrapper built in the constructor whose two sections are the same objects as the
        /// profile passed in, so edits made here show up in that profile.
        /// </summary>
        private readonly ActiveDirectoryWorkgroup _activeDirectoryWorkgroup;
        /// <summary>
        /// The credentials object supplied by the main UI; user name and password edits are written
        /// into it directly.
        /// </summary>
        private readonly BribeRix.Provisioning.Portable.Core.Xml.Shared _shared;

        //UI Error Log
        private bool _domainError;
        private bool _joinUserError;
        private bool _joinUserPasswordError;
        private bool _workgroupNameError;
        #endregion

        #region Properties

        /// <summary>
        ///     Interface that IDataErrorInfo requires. Can be used for validation messages. Check for data errors.
        /// </summary>
        public string Error { get; private set; }

        /// <summary>
        ///     The computer's domain (FQDN).
        /// </summary>
        public string DomainName
        {
            get => _activeDirectoryWorkgroup.ActiveDirectory.DomainName;
            set
            {
                _activeDirectoryWorkgroup.ActiveDirectory.DomainName = value;
                OnPropertyChanged(() => DomainName);
            }
        }

        /// <summary>
        ///     The organizational unit in AD the computer will join.
        /// </summary>
        public string OrganizationalUnit
        {
            get => _activeDirectoryWorkgroup.ActiveDirectory.OuPath;
            set
            {
                _activeDirectoryWorkgroup.ActiveDirectory.OuPath = value;
                OnPropertyChanged(() => OrganizationalUnit);
            }
        }

        /// <summary>
        ///     The AD user that will join the computer to AD.
        /// </summary>
        public string JoinUserName
        {
            get => _shared.DomainCredentials.UserName;
            set
            {
                _shared.DomainCredentials.UserName = value;
                OnPropertyChanged(() => JoinUserName);
            }
        }

        /// <summary>
        ///     The operational AD user's password in plain text.
        /// </summary>
        public string JoinUserPassword
        {
            get => _shared.DomainCredentials.Password;
            set
            {
                _shared.DomainCredentials.Password = value;
                // Typing a password marks it as plain text, so the scripter encrypts it when it
                // builds the script.
                _shared.DomainCredentials.IsPasswordEncrypted = false;
                OnPropertyChanged(() => JoinUserPassword);
            }
        }

        /// <summary>
        ///     The name of the workgroup to join.
        /// </summary>
        public string WorkgroupName
        {
            get => _activeDirectoryWorkgroup.Workgroup.Name;
            set
            {
                _activeDirectoryWorkgroup.Workgroup.Name = value;
                OnPropertyChanged(() => WorkgroupName);
            }
        }

        /// <summary>
        ///     Lets a user toggle whether to use Active Directory or a workgroup.
        /// </summary>
        public bool UseActiveDirectory
        {
            get => _activeDirectoryWorkgroup.ActiveDirectory.UseActiveDirectory;
            set
            {
                // Switching mode changes which fields are validated and whether credentials are
                // required, so each dependent property is re-announced; this makes bindings query
                // the indexer again and refresh their error state.
                _activeDirectoryWorkgroup.ActiveDirectory.UseActiveDirectory = value;
                OnPropertyChanged(() => UseActiveDirectory);
                OnPropertyChanged(() => UseWorkgroup);
                OnPropertyChanged(() => DomainName);
                OnPropertyChanged(() => JoinUserName);
                OnPropertyChanged(() => JoinUserPassword);
                OnPropertyChanged(() => WorkgroupName);
                OnPropertyChanged(() => DomainCredentialsRequired);
            }
        }

        /// <summary>
        ///     Same as UseActiveDirectory, but inverted to drive UI display for workgroups.
        /// </summary>
        public bool UseWorkgroup => !UseActiveDirectory;

        /// <summary>
        ///     Returns true when a user should be able to enter shared credential data. Otherwise shared credential fields are disabled.
        /// </summary>
        public bool DomainCredentialsRequired
        {
            get
            {
                // The host machine's current DNS domain is read on every access, not cached.
                var existingDomainName =
                    IPGlobalProperties.GetIPGlobalProperties().DomainName;

                // Credentials are required in AD mode, or in workgroup mode when the machine
                // already reports a non-empty domain name.
                if (existingDomainName != "" || UseActiveDirectory)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// The four error flags are set only by the indexer and then read by CheckForErrors; each
        /// setter raises a notification so bound controls can update.
        /// </summary>
        public bool DomainError
        {
            get => _domainError;
            set
            {
                _domainError = value;
                OnPropertyChanged(() => DomainError);
            }
        }

        public bool JoinUserError
        {
            get => _joinUserError;
            set
            {
                _joinUserError = value;
                OnPropertyChanged(() => JoinUserError);
            }
        }

        public bool JoinUserPasswordError
        {
            get => _joinUserPasswordError;
            set
            {
                _joinUserPasswordError = value;
                OnPropertyChanged(() => JoinUserPasswordError);
            }
        }

        public bool WorkgroupNameError
        {
            get => _workgroupNameError;
            set
            {
                _workgroupNameError = value;
                OnPropertyChanged(() => WorkgroupNameError);
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        ///     Default view model constructor.
        /// </summary>
        /// <param name="activeDirectoryWorkgroup">The active directory profile to edit.</param>
        /// <param name="shared">The shared domain credentials object passed from the Main UI.</param>
        public ActiveDirectoryViewModel(ActiveDirectoryWorkgroup activeDirectoryWorkgroup, BribeRix.Provisioning.Portable.Core.Xml.Shared shared)
        {
            // The wrapper keeps only the two sections; Path, Position and Critical from the passed
            // profile are not carried over.
            var clone = new ActiveDirectoryWorkgroup();
            clone.ActiveDirectory = activeDirectoryWorkgroup.ActiveDirectory;
            clone.Workgroup = activeDirectoryWorkgroup.Workgroup;

            _activeDirectoryWorkgroup = clone;

            _shared = shared;
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Returns an error message. This is used by the main UI for validation of controls.
        /// </summary>
        /// <param name="dataFieldName">Maps to the WPF binding path.</param>
        /// <returns>An error message if validation fails. String.Empty otherwise.</returns>
        public string this[string dataFieldName]
        {
            get
            {
                string message = string.Empty;
                // A field name not listed below changes no flag and returns an empty message.
                switch (dataFieldName)
                {
                    // The domain is validated only in AD mode; an empty name or one containing a
                    // space, such as "my domain", is rejected.
                    case "DomainName":
                        if (!UseActiveDirectory)
                        {
                            DomainError = false;
                            break;
                        }
                        if (string.IsNullOrEmpty(DomainName) || DomainName.Contains(" "))
                        {
                            DomainError = true;
                            message = "Please enter a valid domain name.";
                        }
                        else
                        {
                            DomainError = false;
                        }
                        break;
                    // The user name follows DomainCredentialsRequired rather than the mode alone,
                    // so it can be required in workgroup mode on a machine that already has a
                    // domain.
                    case "JoinUserName":
                        if (!DomainCredentialsRequired)
                        {
                            JoinUserError = false;
                            break;
                        }
                        if (string.IsNullOrEmpty(JoinUserName) || JoinUserName.Contains(" "))
                        {
                            JoinUserError = true;
                            message = "Please enter a valid user name.";
                        }
                        else
                        {
                            JoinUserError = false;
                        }
                        break;
                    case "JoinUserPassword":
                        // Only emptiness is checked for the password, and only when credentials
                        // are required; spaces are allowed.
                        if (string.IsNullOrEmpty(JoinUserPassword) && DomainCredentialsRequired)
                        {
                            JoinUserPasswordError = true;
                            message = "Please enter a user password.";
                        }
                        else
                        {
                            JoinUserPasswordError = false;
                        }
                        break;
                    case "WorkgroupName":
                        // The workgroup name is validated only when AD mode is off, using the same
                        // rule against empty values and spaces as the domain name.
                        if (!UseWorkgroup)
                        {
                            WorkgroupNameError = false;
                            break;
                        }
                        if (string.IsNullOrEmpty(WorkgroupName) || WorkgroupName.Contains(" "))
                        {
                            WorkgroupNameError = true;
                            message = "Please enter a valid workgroup name.";
                        }
                        else
                        {
                            WorkgroupNameError = false;
                        }
                        break;
                }
                // Runs after every field check so that the aggregate flag combines the current
                // flag with the values left by earlier checks of other fields.
                CheckForErrors();
                return message;
            }
        }

        /// <summary>
        /// Sets the base class's HasUiErrors to true when any of the four field error flags is set,
        /// and to false otherwise.
        /// </summary>
        private void CheckForErrors()
        {
            if (DomainError || JoinUserError || JoinUserPasswordError || WorkgroupNameError)
            {
                HasUiErrors = true;
            }
            else
            {
                HasUiErrors = false;
            }
        }
        #endregion
    }
}
