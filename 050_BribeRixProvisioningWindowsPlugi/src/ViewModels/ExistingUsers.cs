/*
 * Holds a user name and a user type as a plain mutable pair of strings, with no behaviour of its
 * own.
 */
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Windows;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Plugins.User.Xml;
using BribeRix.Provisioning.Windows.Shared.Common;
using BribeRix.Provisioning.Windows.Shared.ViewModels;
using log4net;

namespace BribeRix.Provisioning.Windows.Plugins.User.ViewModels
{
    public class ExistingUsers
    {
        public string UserName { get; set; }
        public string UserType { get; set; }
    }
}
