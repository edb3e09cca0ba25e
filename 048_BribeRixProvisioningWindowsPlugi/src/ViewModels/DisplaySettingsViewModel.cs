/*
 * Wraps a Screen object so its display settings can be bound and edited, reading and writing each
 * value through to it and raising change notifications for the edited property and for every
 * property whose value depends on it, such as Summary. Choosing a monitor copies its name into the
 * screen and derives the primary and extend flags from text in that name. Validation runs through
 * the IDataErrorInfo indexer, which sets ResolutionError as a side effect; CheckForErrors then
 * combines it with PositionError into the base class's HasUiErrors. The constructor runs the same
 * check once, so an unset resolution is flagged before any binding asks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BribeRix.Provisioning.Windows.Plugins.OperatingSystem.Xml;
using BribeRix.Provisioning.Windows.Shared.ViewModels;

namespace BribeRix.Provisioning.Windows.Plugins.OperatingSystem.ViewModels
{
    /// <summary>
    /// IDataErrorInfo makes the binding layer call the indexer with a property name each time it
    /// validates that property.
    /// </summary>
    public class DisplaySettingsViewModel : PluginViewModelBase, System.ComponentModel.IDataErrorInfo
    {
        private readonly Screen _screen;
        private bool _resolutionError;
        private bool _manuallyEnterDisplayName;
        private DisplayAdaptorViewModel _selectedMonitor;
        private bool _selectedMonitorError;
        private bool _positionError;
        /// <summary>
        /// Backs IsExtend, but the SelectedMonitor getter overwrites it on every read.
        /// </summary>
        private bool _isExtend;

        /// <summary>
        /// Reads and writes the same value as ScreenName, but its setter raises no notifications;
        /// ScreenName and ManuallyEnterDisplayName raise this property's change for it.
        /// </summary>
        public string InterfaceName
        {
            get { return _screen.ScreenName; }
            set { _screen.ScreenName = value; }
        }

        public string Summary
        {
            get
            {
                // Index 5 is the prefix and comes first. For example, 1920, 1080, 90°, offset
                // 1920,0 and not primary gives "1920x1080 at 1920,0, 90°"; as primary it gives
                // "(Primary) 1920x1080 at 0,0, 90°", because the offset getters then report 0.
                return string.Format("{5}{0}x{1} at {3},{4}, {2}°", HorizontalResolution, VerticalResolution, Orientation, OffsetX, OffsetY,
                                     IsPrimary ? "(Primary) " : string.Empty);
            }
        }

        public string ScreenName
        {
            get { return _screen.ScreenName; }
            set
            {
                _screen.ScreenName = value;
                OnPropertyChanged(() => ScreenName);
                OnPropertyChanged(() => Summary);
                OnPropertyChanged(() => InterfaceName);
            }
        }

        public int HorizontalResolution
        {
            get { return _screen.HorizontalResolution; }
            set
            {
                _screen.HorizontalResolution = value;
                OnPropertyChanged(() => HorizontalResolution);
                OnPropertyChanged(() => Summary);
            }
        }

        public int VerticalResolution
        {
            get { return _screen.VerticalResolution; }
            set
            {
                _screen.VerticalResolution = value;
                OnPropertyChanged(() => VerticalResolution);
                OnPropertyChanged(() => Summary);
            }
        }

        public int OffsetX
        {
            // A primary screen always reports 0 here, but the stored offset stays unchanged and
            // comes back if IsPrimary is cleared.
            get { return IsPrimary ? 0 : _screen.OffsetX; }
            set
            {
                _screen.OffsetX = value;
                OnPropertyChanged(() => OffsetX);
                OnPropertyChanged(() => Summary);
            }
        }

        public int OffsetY
        {
            get { return IsPrimary ? 0 : _screen.OffsetY; }
            set
            {
                _screen.OffsetY = value;
                OnPropertyChanged(() => OffsetY);
                OnPropertyChanged(() => Summary);
            }
        }

        public bool IsPrimary
        {
            get { return _screen.IsPrimary; }
            set
            {
                _screen.IsPrimary = value;
                OnPropertyChanged(() => IsPrimary);
                // OffsetX and OffsetY depend on IsPrimary, so their bindings must re-read them
                // whenever it changes.
                OnPropertyChanged(() => OffsetX);
                OnPropertyChanged(() => OffsetY);
                OnPropertyChanged(() => Summary);
            }
        }

        public bool MakePrimary
        {
            get { return _screen.MakePrimary; }
            set
            {
                _screen.MakePrimary = value;
                OnPropertyChanged(() => MakePrimary);
            }
        }

        public bool IsExtend
        {
            get { return _isExtend; }
            set
            {
                _isExtend = value;
                OnPropertyChanged(() => IsExtend);
            }
        }

        public bool ExtendDisplay
        {
            get { return _screen.ExtendDisplay; }
            set
            {
                _screen.ExtendDisplay = value;
                OnPropertyChanged(() => ExtendDisplay);
            }
        }

        public int Orientation
        {
            get { return _screen.Orientation; }
            set
            {
                _screen.Orientation = value;
                OnPropertyChanged(() => Orientation);
                OnPropertyChanged(() => Summary);
            }
        }

        public int ColorDepth
        {
            get { return _screen.ColorDepth; }
            set
            {
                _screen.ColorDepth = value;
                OnPropertyChanged(() => ColorDepth);
                OnPropertyChanged(() => Summary);
            }
        }

        public int Frequency
        {
            get { return _screen.Frequency; }
            set
            {
                _screen.Frequency = value;
                OnPropertyChanged(() => Frequency);
                OnPropertyChanged(() => Summary);
            }
        }

        /// <summary>
        /// Builds a new list on each read, holding the four right-angle rotations in degrees.
        /// </summary>
        public List<int> OrientationList => new List<int>() { 0, 90, 180, 270 };

        public DisplayAdaptorViewModel SelectedMonitor
        {
            get
            {
                // When no monitor is selected yet, the member access throws, and the catch treats
                // that as not extended.
                try
                {
                    // The match is case-sensitive, so a name must contain "Secondary Screen"
                    // exactly for IsExtend to become true.
                    if (!string.IsNullOrEmpty(_selectedMonitor.MonitorName) && _selectedMonitor.MonitorName.Contains("Secondary Screen"))
                    {
                        _isExtend = true;
                    }
                    else
                    {
                        _isExtend = false;
                    }
                }
                catch
                {
                    _isExtend = false;
                }

                return _selectedMonitor;
            }
            set
            {
                // A null value keeps the earlier selection and screen name, but the notifications
                // below still fire.
                if (value != null)
                {
                    _selectedMonitor = value;
                    _screen.ScreenName = _selectedMonitor.MonitorName;

                    try
                    {
                        // This case-sensitive "Primary" test sets the flag on the Screen directly
                        // and skips the IsPrimary setter. A null monitor name makes Contains
                        // throw, and the catch clears the flag.
                        if (_screen.ScreenName.Contains("Primary"))
                        {
                            _screen.IsPrimary = true;
                        }
                        else
                        {
                            _screen.IsPrimary = false;
                        }
                    }
                    catch (Exception)
                    {
                        _screen.IsPrimary = false;
                    }
                }

                // The order matters: a binding that re-reads SelectedMonitor runs its getter,
                // which refreshes _isExtend before the IsExtend notification at the end is
                // handled.
                OnPropertyChanged(() => SelectedMonitor);
                OnPropertyChanged(() => ScreenName);
                OnPropertyChanged(() => IsPrimary);
                OnPropertyChanged(() => IsExtend);
            }
        }

        public bool ManuallyEnterDisplayName
        {
            get { return _manuallyEnterDisplayName; }
            set
            {
                _manuallyEnterDisplayName = value;

                // Reading SelectedMonitor here also refreshes _isExtend as a side effect. When no
                // monitor is selected, the name becomes an empty string.
                if (!_manuallyEnterDisplayName)
                {
                    // reset the ScreenName to match the adaptor since the user wants to use the default name
                    _screen.ScreenName = (SelectedMonitor != null ? SelectedMonitor.MonitorName : string.Empty);
                }

                OnPropertyChanged(() => ManuallyEnterDisplayName);
                OnPropertyChanged(() => InterfaceName);
            }
        }

        /// <summary>
        /// Set by the indexer and by the check in the constructor; CheckForErrors turns it into
        /// HasUiErrors.
        /// </summary>
        public bool ResolutionError
        {
            get { return _resolutionError; }
            set
            {
                _resolutionError = value;
                OnPropertyChanged(() => ResolutionError);
            }
        }

        public bool PositionError
        {
            get { return _positionError; }
            set
            {
                _positionError = value;
                OnPropertyChanged(() => PositionError);
            }
        }

        public DisplaySettingsViewModel(Screen screen)
        {
            _screen = screen;
            // Runs before any binding exists, so a Screen created with zero width or height shows
            // an error at once.
            CheckForInitialErrors();
        }

        /// <summary>
        /// Only the two resolution names are validated; any other name returns an empty string but
        /// still recomputes HasUiErrors. For example, 1920 by 0 returns the message and sets
        /// ResolutionError, and with it HasUiErrors, to true.
        /// </summary>
        public string this[string dataFieldName]
        {
            get
            {
                var result = string.Empty;
                switch (dataFieldName)
                {
                    case "HorizontalResolution":
                    case "VerticalResolution":
                        // Both fields are checked whichever of the two is being validated, so
                        // fixing one dimension clears the error only if the other is also
                        // positive.
                        if (!(HorizontalResolution > 0 && VerticalResolution > 0))
                        {
                            ResolutionError = true;
                            result = "Width/height must be > 0.";
                        }
                        else
                        {
                            ResolutionError = false;
                        }

                        break;
                }

                CheckForErrors();

                return result;
            }
        }

        public string Error { get; private set; }

        private void CheckForErrors()
        {
            // If either flag is set, HasUiErrors is true; it becomes false only when both are
            // clear.
            if (ResolutionError || PositionError)
            {
                HasUiErrors = true;
                return;
            }

            // if we get here, no errors
            HasUiErrors = false;
        }

        private void CheckForInitialErrors()
        {
            // This only sets the flag and never clears it, and it catches only zero. A negative
            // size is flagged later, when the indexer runs.
            if (this.HorizontalResolution == 0)
                ResolutionError = true;
            if (this.VerticalResolution == 0)
                ResolutionError = true;

            CheckForErrors();
        }
    }
}
