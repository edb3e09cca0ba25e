using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Reflection;
using log4net;
using BribeRix.Provisioning.Windows.Shared.ViewModels;

namespace BribeRix.Provisioning.Windows.Plugins.User.ViewModels
{
    /// <summary>
    /// Edits the users section: the profile's users, shown beside the users that exist on this device.
    /// </summary>
    public class UsersViewModel : PluginViewModelBase
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly Xml.Users _users;

        public UsersViewModel(Xml.Users users, Portable.Core.Xml.Shared sharedData)
        {
            _users = users;
            UserList = new ObservableCollection<Xml.User>(users.UserList);
            UserList.CollectionChanged += (s, e) => _users.UserList = UserList.ToList();
            ExistingUsers = new List<ExistingUsers>();
        }

        public ObservableCollection<Xml.User> UserList { get; private set; }

        public List<ExistingUsers> ExistingUsers { get; private set; }

        /// <summary>Reads the local users of this device and whether each is an administrator.</summary>
        public void GetUsers()
        {
            try
            {
                using (var context = new PrincipalContext(ContextType.Machine))
                using (var searcher = new PrincipalSearcher(new UserPrincipal(context)))
                {
                    var administrators = GroupPrincipal.FindByIdentity(context, "Administrators");
                    ExistingUsers = searcher.FindAll().Select(user => new ExistingUsers
                    {
                        UserName = user.SamAccountName,
                        UserType = administrators != null && user.IsMemberOf(administrators) ? "Admin" : "User"
                    }).ToList();
                }

                OnPropertyChanged(() => ExistingUsers);
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception reading the users of this device: {0}", ex);
            }
        }
    }
}
