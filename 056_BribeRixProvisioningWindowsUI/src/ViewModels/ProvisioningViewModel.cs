/*
 * Drives the provisioning screen. Provision runs ProvisioningUtility.RunProvision on a background
 * task and passes this object as the progress provider, so the run reports back through the
 * interface methods below. Each of those methods switches to the WPF dispatcher before changing
 * Results, the observable list the view shows, and the prompts block the worker until the user
 * answers. Progress reports for the same activity id share one entry in _progressSteps and update
 * one row. Done sets ProvisioningDone, updates the run-on-restart entry, removes the critical
 * error flag file and clears shared critical state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using log4net;
using log4net.Repository.Hierarchy;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Windows.UI.Views;
using BribeRix.Provisioning.Windows.Shared.Helpers;
using BribeRix.Provisioning.Windows.Shared.Util;
using BribeRix.Provisioning.Windows.Shared.ViewModels;
using Xml = BribeRix.Provisioning.Portable.Core.Xml;
using Wpf = System.Windows;

namespace BribeRix.Provisioning.Windows.UI.ViewModels
{
    public class ProvisioningViewModel : ViewModelBase, Portable.Core.Interfaces.IProgressProvider
    {
        #region Private Fields

        private String _filename;
        private List<PluginViewModel> _plugins;
        private Xml.Shared _shared;
        private ICommand _doneCommand;
        private System.Boolean _provisioningDone;
        private readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private Int32 _orderNumber;
        private SettingsMenuViewModel settingsMenuViewModel;
        private ObservableCollection<ViewModelBase> results;
        private Boolean rebootRequired;
        // add a container for the progress steps, so that we can handle updates rather then add them all the time
        private Dictionary<Int64, ProgressStepViewModel> _progressSteps;
        private Boolean waitToEnd;

        #endregion

        #region Public Properties

        public SettingsMenuViewModel SettingsMenuViewModel
        {
            get { return settingsMenuViewModel; }
            private set { settingsMenuViewModel = value; }
        }

        public ObservableCollection<ViewModelBase> Results
        {
            get { return results; }
            private set { results = value; }
        }

        /// <summary>
        /// The title is built from _filename. When the name contains "CC" and a Hosts file exists
        /// in the working directory, the name is cut into consecutive pieces of 2, 5, 3 and 2
        /// characters, and the third and fourth pieces are appended to the market code and store
        /// number read from Hosts. The rebuilt value overwrites _filename, so later reads start
        /// from it.
        /// </summary>
        public String Title
        {
			get {
				try {
					if(_filename.Contains("CC")) {
						if(File.Exists(CurrentWorkingDirectoryUtility.GetWorkingDirectory() + "\\Hosts")) {
							Int32[] Lengths = { 2, 5, 3, 2 };
							String[] Chunks = new String[Lengths.Length];
							Int32 Offset = 0;
							for(Int32 i = 0; i < Lengths.Length; i++) {
								// For a 12-character name the offsets are 0, 2, 7 and 10. A
								// shorter name makes Substring throw, and the catch then returns a
								// title with the unchanged name.
								Chunks[i] = _filename.Substring(Offset, Lengths[i]);
								Offset += Lengths[i];
							}

							String deviceName = Chunks[2];
							String deviceNum = Chunks[3];
							_log.InfoFormat("deviceName {0} deviceNum {1} ", deviceName, deviceNum);

							// This fills the static marketCode and storeNumber read on the next
							// line, so it must run first.
							StoreControllerUtility.ReadMarketFromHosts();
							_filename = StoreControllerUtility.marketCode + StoreControllerUtility.storeNumber + deviceName + deviceNum;
						}
					}
					return string.Format("Provisioning {0}...", _filename);
				}
				catch(Exception ex) {
					_log.ErrorFormat(ex.Message);
					return string.Format("Provisioning {0}...", _filename);
				}
			}
        }

        public Boolean ProvisioningDone
        {
            get { return _provisioningDone; }
            set
            {
                _provisioningDone = value;
                OnPropertyChanged(() => ProvisioningDone);
            }
        }

        public Boolean RebootRequired
        {
            get { return rebootRequired; }
            set { rebootRequired = value; }
        }

        public Boolean WaitToEnd
        {
            get { return waitToEnd; }
            set { waitToEnd = value; }
        }

        #endregion

        #region Constructors

		public ProvisioningViewModel(string filename, Int32 orderNumber, IList<PluginViewModel> plugins, Xml.Shared shared)
        {
            // Only the name without folder or extension is kept, and Title uses it.
            _filename = Path.GetFileNameWithoutExtension(filename);
            // ToList copies the list, so later changes to the caller's list do not reach the run.
            _plugins = plugins.ToList();
            _shared = shared;
            _progressSteps = new Dictionary<long, ProgressStepViewModel>();
            _orderNumber = orderNumber;
            Results = new ObservableCollection<ViewModelBase>();
            ShowSidebar = false;
            SettingsMenuViewModel = new SettingsMenuViewModel();
            RebootRequired = false;
	    }

        #endregion

        #region Provision Command

        /// <summary>
        /// The run happens off the UI thread so the window stays responsive while the run's
        /// callbacks go through the dispatcher. A failed result is shown in an error dialog after
        /// the task ends.
        /// </summary>
        public async void Provision()
        {
            Result<ProvisioningUtility.ProvisioningStatus> result;
            result = await Task.Run(() => ProvisioningUtility.RunProvision(_plugins, _orderNumber, _shared, false, this));
            if (!result.Success)
            {
                ShowError("Provisioning error", result.ErrorMessage);
            }
        }

        #endregion

        #region Done Command

        public ICommand DoneCommand
        {
            get
            {
                // The command is created on first read and reused after that. Running it executes
                // the shared DoneProvisioning command with a null parameter.
                if (_doneCommand == null)
                {
                    _doneCommand = new ActionCommand(() =>
                        {
                            BribeRix.Provisioning.Windows.Shared.Common.Commands.DoneProvisioning.Execute(null);
                        });
                }
                return _doneCommand;
            }
        }

        #endregion

        #region Interface Implementation

        public void AddSection(string name, string icon)
        {
	        // Callbacks come from the background task, so Results is only changed on the
	        // dispatcher. If there is no running application, the ?. skips the update.
	        Application.Current?.Dispatcher.Invoke(() =>
	        {
		        var section = new ProvisioningSectionViewModel(name, icon);
		        Results.Add(section);
	        });
        }

        public void AddInfo(string message)
        {
	        Application.Current?.Dispatcher.Invoke(() =>
	        { 
		        Results.Add(new InfoStepViewModel(new InfoStep { Description = message }));
	        });
        }

        public void AddWarning(string message)
        {
	        Application.Current?.Dispatcher.Invoke(() =>
	        {
		        Results.Add(new WarningStepViewModel(new WarningStep { Description = message }));
	        });
        }

        public void AddError(string message, string details)
        {
	        Application.Current?.Dispatcher.Invoke(() =>
	        {
		        Results.Add(new ErrorStepViewModel(new ErrorStep { Description = message, Details = details }));
	        });
        }

        public bool Prompt(string question)
        {

			//switch this to a message box so that we pause until the user responds, otherwise the next step executes too fast.
			Application current = Application.Current;
            // Invoke blocks the worker until the dialog closes, so the answer goes back to the
            // run. With no application, the answer is No.
            if (current != null)
	            return current.Dispatcher.Invoke
	            (
		            () => ShowYesNoQuestion("Provisioning", question, "Yes", "No") == MessageBoxResult.Yes
	            );

			return false;
        }

        public Int32 Prompt(string question, IDictionary<Int32, String> choices, Int32 defaultChoice)
        {
			var current = Application.Current;
            if (current != null)
            {
	            return current.Dispatcher.Invoke(
		            () => ShowPrompt("Provisioning", question, choices, defaultChoice)
	            );
			}

			// With no application, the default choice is logged with its label and returned.
			_log.WarnFormat("Could not prompt user with question '{0}'. Returning default choice of '{1}'.", question, choices[defaultChoice]);
            return defaultChoice;
        }

        public void AddProgress(Int64 activityId, String activity, Int32 percentComplete)
        {
	        Application.Current?.Dispatcher.Invoke(() =>
	        {
		        ProgressStepViewModel progressStep;
		        // The first report for an id adds a row and stores it. Later reports only change
		        // PercentDone on that row. The dictionary is only touched inside the dispatcher
		        // callback.
		        if (_progressSteps.ContainsKey(activityId))
		        {
			        progressStep = _progressSteps[activityId];
			        progressStep.PercentDone = percentComplete;
		        }
		        else
		        {
			        progressStep = new ProgressStepViewModel(new ProgressStep { Description = activity, ID = activityId, PercentDone = percentComplete });
			        Results.Add(progressStep);
			        _progressSteps[activityId] = progressStep;
		        }
	        });
        }


        public void Done()
        {
            ProvisioningDone = true;

            // DisableRun and then EnableRun are called only when resume.flg is absent,
            // Scripts\Windows\computername.txt exists and CriticalError.flg is absent.
            if (!File.Exists(CurrentWorkingDirectoryUtility.GetWorkingDirectory() + "\\" + "resume.flg"))
            {
                if (File.Exists(CurrentWorkingDirectoryUtility.GetWorkingDirectory() + "\\Scripts\\Windows\\computername.txt"))
                {
                    if (!File.Exists(CurrentWorkingDirectoryUtility.GetWorkingDirectory() + "\\CriticalError.flg"))
                    {
                        RestartManager.DisableRun();
                        RestartManager.EnableRun();
                    }
                }
            }

            // The flag is checked above before it is deleted here. If the delete ran first, the
            // restart steps would always run.
            if (File.Exists(CurrentWorkingDirectoryUtility.GetWorkingDirectory() + "\\CriticalError.flg"))
            {
                File.Delete(CurrentWorkingDirectoryUtility.GetWorkingDirectory() + "\\CriticalError.flg");
            }

            // Clear global critical
            StoreControllerUtility.pluginCritical.Clear();
        }
        #endregion
    }
}
