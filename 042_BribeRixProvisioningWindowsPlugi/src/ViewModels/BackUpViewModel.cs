/*
 * Backs the backup editor by wrapping an Xml.BackUp profile, exposing its fields for binding, and
 * validating them through IDataErrorInfo. The constructor first lists the local logical disks by
 * running Get-WmiObject Win32_logicaldisk in PowerShell, so the target list exists before any
 * default target is read. Setters write straight into the wrapped profile and raise change
 * notifications. The error flags they set, together with ServerBackupFeature, feed CheckForErrors,
 * which sets HasUiErrors on the base class. When the server backup feature is on, volume
 * validation is waived and target selection is enabled.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Management;
using System.Management.Automation;
using System.Reflection;
using System;

using log4net;
using BribeRix.Provisioning.Windows.Shared.ViewModels;
using BribeRix.Provisioning.Windows.Plugins.BackUp.Xml;
using BribeRix.Provisioning.Windows.Shared.Serializer;
using BribeRix.Provisioning.Portable.Core.Xml;

namespace BribeRix.Provisioning.Windows.Plugins.BackUp.ViewModels
{
    public class BackUpViewModel : PluginViewModelBase, IDataErrorInfo
    {
        #region fields

        /// <summary>
        /// The BackUp.
        /// </summary>
        private Xml.BackUp _backUp;

        /// <summary>
        /// Indicates hasbackUpVolumeError.
        /// </summary>
        private bool _systemVolumeError;

        /// <summary>
        /// Indicates hasbackUpTargetError.
        /// </summary>
        private bool _backUpTargetError;

        /// <summary>
        /// The backupTargetList.
        /// </summary>
        private List<string> _backupTargetList;

        /// <summary>
        /// Starts true, so target selection stays disabled until ServerBackupFeature is switched
        /// on.
        /// </summary>
        private bool _backupSelectionDisable = true;


        /// <summary>
        /// The default log
        /// </summary>
        private ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region properties

        /// <summary>
        /// Builds 48 half-hour slots from 00:00 to 23:30 anew on each read. The base is
        /// DateTime.MinValue, so only the time of day shows in "HH:mm". For example, i = 5 gives
        /// 150 minutes, which is "02:30".
        /// </summary>
        public List<string> BackUpSchedules
        {
            get
            {
                List<string> schedules = new List<string>();
                TimeSpan time = new TimeSpan(0, 0, 0);

                DateTime baseTime = new DateTime(DateTime.MinValue.Ticks);
                for (int i = 0; i < 48; i++)
                {
                    int minutes = 30 * i;
                    TimeSpan customMinutesTimeSpan = new TimeSpan(0, minutes, 0);
                    TimeSpan newTimeSpan = time.Add(customMinutesTimeSpan);
                    DateTime newTime = baseTime + newTimeSpan;
                    schedules.Add(newTime.ToString("HH:mm"));
                }

                return schedules;
            }
        }

        /// <summary>
        /// Gets or sets serverBackup flag.
        /// </summary>
        public bool ServerBackupFeature
        {
            get
            {
                return _backUp.ServerBackupFeature;
            }
            set
            {
                _backUp.ServerBackupFeature = value;

                // Turning the feature on clears the volume error. Turning it off sets the error
                // only when VolumeName is null or empty; otherwise the existing flag is left as it
                // was.
                if (ServerBackupFeature)
                {
                    BackupSelectionDisable = false;
                    SystemVolumeError = false;
                }
                else
                {
                    BackupSelectionDisable = true;

                    if (String.IsNullOrEmpty(VolumeName))
                    {
                        SystemVolumeError = true;
                    }
                }

                OnPropertyChanged(() => ServerBackupFeature);
                OnPropertyChanged(() => BackupSelectionDisable);
                OnPropertyChanged(() => SystemVolumeError);
                // Recomputes HasUiErrors from the flags that were just changed.
                CheckForErrors();
            }
        }

        public bool BackupSelectionDisable
        {
            get { return _backupSelectionDisable; }
            set
            {
                _backupSelectionDisable = value;
                OnPropertyChanged(() => BackupSelectionDisable);
            }
        }

        /// <summary>
        /// Gets or sets the system volume.
        /// </summary>
        public string VolumeName
        {
            get
            {
                return _backUp.VolumeName;
            }
            set
            {
                _backUp.VolumeName = value;
                // Flags an error when the upper-cased volume equals the stored target. For
                // example, volume "c:" with target "C:" is an error. Reading BackupTarget here may
                // first fill an empty target with the first drive.
                if (VolumeName.ToUpper() == BackupTarget) { BackUpTargetError = true; }
                else BackUpTargetError = false;
                OnPropertyChanged(() => VolumeName);
                OnPropertyChanged(() => BackUpTargetList);
                OnPropertyChanged(() => BackUpTargetError);
            }
        }

        /// <summary>
        /// Gets or sets backupVolumeError.
        /// </summary>
        public bool SystemVolumeError
        {
            get
            {
                return _systemVolumeError;
            }
            set
            {
                _systemVolumeError = value;
                OnPropertyChanged(() => SystemVolumeError);
            }
        }

        /// <summary>
        /// Gets or sets backupTargetError.
        /// </summary>
        public bool BackUpTargetError
        {
            get
            {
                return _backUpTargetError;
            }
            set
            {
                _backUpTargetError = value;
                OnPropertyChanged(() => BackUpTargetError);
            }
        }


        /// <summary>
        /// Gets or sets the backup target.
        /// </summary>
        public string BackupTarget
        {
            get
            {
                // Lazily writes the first listed drive into the profile when the target is empty
                // or whitespace. With no drives, FirstOrDefault leaves it null.
                if (string.IsNullOrWhiteSpace(_backUp.BackUpTarget))
                {
                    _backUp.BackUpTarget = BackUpTargetList.FirstOrDefault();
                }

                return _backUp.BackUpTarget;
            }
            set
            {
                _backUp.BackUpTarget = value;
                if ((VolumeName ?? string.Empty).ToUpper() == BackupTarget) { BackUpTargetError = true; }
                else BackUpTargetError = false;
                OnPropertyChanged(() => BackupTarget);
                OnPropertyChanged(() => BackUpTargetError);
            }
        }

        /// <summary>
        /// Gets or sets the backupTime.
        /// </summary>
        public string BackUpScheduleTime
        {
            get
            {
                // Lazily defaults an empty schedule to the first slot, "00:00", and stores it in
                // the profile.
                if (string.IsNullOrWhiteSpace(_backUp.BackUpSchedule))
                {
                    _backUp.BackUpSchedule = BackUpSchedules.FirstOrDefault();
                }

                return _backUp.BackUpSchedule;
            }
            set
            {
                _backUp.BackUpSchedule = value;
                OnPropertyChanged(() => BackUpScheduleTime);
            }
        }

        /// <summary>
        /// Gets or sets harddisk list of backup.
        /// </summary>
        public List<string> BackUpTargetList
        {
            get
            {
                return _backupTargetList;
            }
            set
            {
                _backupTargetList = value;
                OnPropertyChanged(() => BackUpTargetList);
            }
        }

        /// <summary>
        /// Get harddisk list of backup.
        /// </summary>
        public List<string> GetBackupTargetList()
        {
            var backupTargetList = new List<string>();
            var command = "Get-WmiObject Win32_logicaldisk";
            // Runs the WMI query synchronously on the calling thread each time this method is
            // called.
            var ps = PowerShell.Create().AddScript(command);
            var HDs = ps.Invoke().ToList();

            foreach (var HD in HDs)
            {
                // Adds each logical disk's Name, such as "C:", in the order PowerShell returns
                // them.
                backupTargetList.Add(HD.Members["Name"].Value.ToString());
            }

            return backupTargetList;
        }

        #endregion

        #region ctor

        /// <summary>
        /// Initializes a new instance of the BackUpViewModel class.
        /// </summary>
        /// <param name="backUp">The backUp.</param>
        /// <param name="sharedData">The sharedData.</param>
        public BackUpViewModel(Xml.BackUp backUp, BribeRix.Provisioning.Portable.Core.Xml.Shared sharedData)
        {
            // The drive list is queried before the try block, so it is filled before the checks
            // below read the backup target.
            _backupTargetList = GetBackupTargetList();
            // Exceptions from the checks below are logged, not rethrown. For example, a null
            // VolumeName fails at ToUpper after _backUp is already assigned.
            try
            {

                _backUp = backUp;

                //if backUp and target are same.
                if (VolumeName.ToUpper() == BackupTarget) { BackUpTargetError = true; }
                else BackUpTargetError = false;

                //if serverBackup is true, enable backup selection.
                if (ServerBackupFeature == true)
                {
                    // Only enables selection here, because the field's default of true already
                    // covers the feature-off case.
                    BackupSelectionDisable = false;
                }
            }
            catch (Exception _e)
            {
                _log.ErrorFormat("Exception loading basic view model: {0}", _e);
            }
        }

        #endregion

        #region methods
        //method to check property are set or not.
        private void CheckForErrors()
        {
            // The feature being on overrides every flag and clears HasUiErrors. Otherwise, either
            // error flag sets it. For example, feature off with only BackUpTargetError set gives
            // true.
            if (ServerBackupFeature == true)
            {
                HasUiErrors = false;
            }
            else if (SystemVolumeError == true)
            {
                HasUiErrors = true;
            }
            else if (BackUpTargetError == true)
            {
                HasUiErrors = true;
            }
            else
            {
                HasUiErrors = false;
            }
        }
        #endregion

        /// <summary>
        /// Gets Error.
        /// </summary>
        public string Error
        {
            // Always empty; per-field messages come only from the indexer.
            get { return string.Empty; }
        }
        /// <summary>
        /// Gets item with index.
        /// </summary>
        public string this[string dataFieldName]
        {
            // WPF binding validation calls this for each bound property name. Besides returning a
            // message, it updates the error flags and HasUiErrors as side effects. Names other
            // than "VolumeName" and "BackupTarget" return an empty message but still rerun
            // CheckForErrors.
            get
            {
                string errorMessage = string.Empty;
                switch (dataFieldName)
                {
                    case "VolumeName":
                        if (ServerBackupFeature == true) //when backup feature is ON
                        {
                            SystemVolumeError = false;
                        }
                        else
                        {
                            // A valid volume name is non-empty and contains no space. For example,
                            // "C:" passes and "Data 1" fails.
                            if (!String.IsNullOrEmpty(VolumeName) && !VolumeName.Contains(" "))
                            {
                                SystemVolumeError = false;
                            }
                            else
                            {
                                SystemVolumeError = true;
                                errorMessage = "Please enter a valid Volume Name.";
                            }
                        }
                        break;

                    case "BackupTarget":
                        // Uses the same upper-case comparison as the setters, with a null volume
                        // treated as empty so it never matches a non-empty target.
                        if ((VolumeName ?? string.Empty).ToUpper() == BackupTarget)
                        {
                            BackUpTargetError = true;
                            errorMessage = "Volume name and Target should not be same..";
                        }
                        else BackUpTargetError = false;
                        break;
                }

                CheckForErrors();

                return errorMessage;
            }
        }
    }
}
