/*
 * Wraps one XML virtual switch for binding. Each property reads and writes the wrapped object
 * directly and raises change notifications. IDataErrorInfo validation keeps the name-required flag
 * and the inherited HasUiErrors in step. The constructor runs an initial check so an empty name is
 * flagged before any binding asks. The adapter list is queried from PowerShell every time it is
 * read.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Management.Automation;
using BribeRix.Provisioning.Windows.Shared.ViewModels;
using VirtualSwitchXml = BribeRix.Provisioning.Windows.Plugins.VirtualSwitches.Xml.VirtualSwitch;
using log4net;
using System.Reflection;

namespace BribeRix.Provisioning.Windows.Plugins.VirtualSwitches.ViewModels
{
    public class VirtualSwitchViewModel : PluginViewModelBase, IDataErrorInfo
    {
        private readonly ILog _log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);


        private readonly VirtualSwitchXml _virtualSwitch;

        private bool _vsNameError;

        public VirtualSwitchViewModel(VirtualSwitchXml virtualSwitch)
        {
            _virtualSwitch = virtualSwitch;
            CheckForInitialErrors();
        }
        /// <summary>
        /// Each read runs a new PowerShell query, so the list shows the adapters present at that
        /// moment, and the query cost is paid on every binding.
        /// </summary>
        public List<NetworkAdapterViewModel> NetworkAdapterList
        {
            get
            {
                var list = new List<NetworkAdapterViewModel>();

                // Get network adapter names
                string command = "Get-NetAdapter -physical | Select Name," +
                                 "InterfaceDescription";
                // Lists physical adapters only, keeping just the Name and InterfaceDescription
                // properties that the loop below reads.
                List<PSObject> results;
                using (var ps1 = PowerShell.Create().AddScript(command))
                {
                    results = ps1.Invoke().ToList();
                }

                int listindex = 1;

                //Create Default option
                list.Add(new NetworkAdapterViewModel { Name = string.Empty, DisplayName = "(none)" });


                // dynamic lets the PSObject properties be read by name. With three adapters, the
                // list becomes "(none)", then "1:<description>", "2:<description>" and
                // "3:<description>".
                foreach (dynamic item in results)
                {
                    //Create list item
                    list.Add(new NetworkAdapterViewModel
                    {
                        Name = item.Name.ToString(),
                        DisplayName = listindex + ":" + item.InterfaceDescription.ToString()
                    });

                    listindex++;
                }

                return list;

            }
        }


        public string Name
        {
            get
            {
                return _virtualSwitch.Name;
            }

            set
            {
                // A null name is only logged and is still stored, so validation then reports it as
                // missing.
                if (value == null)
                {
                    _log.Warn("Virtual switch name was null!");
                }

                _virtualSwitch.Name = value;
                OnPropertyChanged(() => Name);
            }
        }

        public string ExternalEthernetPortDisplayName
        {
            get
            {
                // A null, empty or whitespace-only port is shown as "(none)".
                return string.IsNullOrWhiteSpace(_virtualSwitch.ExternalEthernetPort)
                    ? "(none)"
                    : _virtualSwitch.ExternalEthernetPort;
            }
        }

        public string ExternalEthernetPort
        {
            get
            {
                return _virtualSwitch.ExternalEthernetPort;
            }

            set
            {
                _virtualSwitch.ExternalEthernetPort = value;
                OnPropertyChanged(() => ExternalEthernetPort);
                // The display name is derived from the port, so it needs its own notification too.
                OnPropertyChanged(() => ExternalEthernetPortDisplayName);
            }
        }

        public bool AllowHostAccess
        {
            get
            {
                return _virtualSwitch.AllowHostAccess;
            }

            set
            {
                _virtualSwitch.AllowHostAccess = value;
                OnPropertyChanged(() => AllowHostAccess);
            }
        }
        public bool VsNameError
        {
            get
            {
                return _vsNameError;
            }

            set
            {
                _vsNameError = value;
                OnPropertyChanged(() => VsNameError);
            }
        }

        /// <summary>
        /// WPF binding validation calls this once per field. Only "Name" is checked, and every
        /// other field returns an empty string. For example, a null or "" name sets VsNameError and
        /// returns "Please enter a virtual switch name."
        /// </summary>
        public string this[string dataFieldName]
        {
            get
            {
                string error = string.Empty;

                switch (dataFieldName)
                {
                    case "Name":

                        if (string.IsNullOrEmpty(Name))
                        {
                            VsNameError = true;
                            error = "Please enter a virtual switch name.";
                        }

                        else
                        {
                            VsNameError = false;
                        }

                        break;
                }

                // This runs on every lookup, so HasUiErrors follows the latest name check.
                CheckForErrors();
                return error;
            }
        }

        public string Error { get; private set; }

        /// <summary>
        /// HasUiErrors mirrors VsNameError, the only error flag kept in this class.
        /// </summary>
        private void CheckForErrors()
        {
            if (VsNameError)
            {
                HasUiErrors = true;
            }

            else
            {
                HasUiErrors = false;
            }
        }

        private void CheckForInitialErrors()
        {
            // This only ever sets the flag, since it already starts false and a named switch needs
            // no change.
            if (string.IsNullOrEmpty(Name))
            {
                VsNameError = true;
            }

            CheckForErrors();
        }


    }
}
