/*
 * Binds a Wireless profile object to the editor UI. Each property reads and writes the profile
 * directly and raises change notifications, including for properties that depend on it. The
 * network name is either typed in or taken from a live scan of visible SSIDs through the native
 * WLAN API; in scan mode, reading the name forces the stored value into the scanned list. The
 * string indexer validates the name and key on demand and sets per-field error flags.
 * CheckForErrors then folds those flags into the base class's HasUiErrors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using log4net;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Plugins.Wireless.Dropdown;
using BribeRix.Provisioning.Windows.Shared.Util;
using BribeRix.Provisioning.Windows.Shared.Util.Wifi;
using BribeRix.Provisioning.Windows.Shared.ViewModels;

namespace BribeRix.Provisioning.Windows.Plugins.Wireless.ViewModels
{
    public class WirelessViewModel : PluginViewModelBase, IDataErrorInfo
    {
        private readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// The profile being edited; edits go straight into it. Only ConnectToWireless tolerates a
        /// null profile, because every other member dereferences it directly.
        /// </summary>
        private BribeRix.Provisioning.Windows.Plugins.Wireless.Xml.Wireless _wireless;
        /// <summary>
        /// True means the name comes from the text box. False means it is picked from the scan,
        /// which makes the WirelessName getter overwrite the stored name.
        /// </summary>
        private bool _wirelessNameEnteredManually;
        /// <summary>
        /// Full path of the native WLAN library under the Windows directory; its presence is
        /// checked before each scan.
        /// </summary>
        private readonly string _wlanApiFileLocation = Environment.GetEnvironmentVariable("SystemRoot") + "\\system32\\wlanapi.dll";
        private bool _wirelessNameError;
        private bool _wirelessKeyError;
        private bool __wirelessKeyErrorlength;
        private bool _wirelessScanError;
        private readonly EncryptionDropdown _encryptionDropdown;

        public WirelessViewModel(BribeRix.Provisioning.Windows.Plugins.Wireless.Xml.Wireless wireless)
        {
            this._wireless = wireless;
            this._wirelessNameEnteredManually = true; // default state is text box entry
            // The dropdown loads its items in its own constructor, so the encryption list stays
            // fixed for the lifetime of this view model.
            this._encryptionDropdown = new EncryptionDropdown();
        }

        public string Error { get; private set; }

        public bool ConnectToWireless
        {
            get
            {
                return this._wireless != null && this._wireless.ConnectToWireless;
            }

            set
            {
                this._wireless.ConnectToWireless = value;
                // Name and key are re-announced because their validation in the indexer depends on
                // ConnectToWireless, so toggling it must refresh their error state.
                this.OnPropertyChanged(() => ConnectToWireless);
                this.OnPropertyChanged(() => this.WirelessName);
                this.OnPropertyChanged(() => this.WirelessKey);
            }
        }

        public bool WirelessScanError
        {
            get
            {
                return _wirelessScanError;
            }
            set
            {
                _wirelessScanError = value;
                this.OnPropertyChanged(() => this.WirelessScanError);
            }
        }

        public bool HiddenNetwork
        {
            get
            {
                return this._wireless.HiddenNetwork;
            }

            set
            {
                this._wireless.HiddenNetwork = value;
                this.OnPropertyChanged(() => this.HiddenNetwork);
            }
        }

        public string WirelessName
        {
            get
            {
                // In scan mode, a stored name that is not among the visible SSIDs is replaced by
                // the first visible one, or by null when nothing is visible. For example, stored
                // "Lab" with scan results ["Home", "Office"] becomes "Home". Every read of this
                // getter triggers a fresh scan.
                if (!this.WirelessNameEnteredManually && !this.WirelessNetworkList.Any(w => w.Equals(this._wireless.WirelessNetworkName)))
                {
                    // The profile is changed during a read and no change notification is raised
                    // for it.
                    this._wireless.WirelessNetworkName = this.WirelessNetworkList.FirstOrDefault();
                }

                return this._wireless.WirelessNetworkName;
            }

            set
            {
                this._wireless.WirelessNetworkName = value;
                this.OnPropertyChanged(() => this.WirelessName);
            }
        }

        public string WirelessKey
        {
            get
            {
                return this._wireless.WirelessNetworkKey;
            }

            set
            {
                this._wireless.WirelessNetworkKey = value;
                // Marks the key as typed plaintext so the serializer and scripter encrypt it. A
                // key loaded from a saved profile leaves this flag false and is passed on
                // unchanged.
                this._wireless.WirelessNetworkKeyChanged = true;
                this.OnPropertyChanged(() => this.WirelessKey);
            }
        }

        public bool Reconnect
        {
            get
            {
                return this._wireless.Reconnect;
            }

            set
            {
                this._wireless.Reconnect = value;
                this.OnPropertyChanged(() => this.Reconnect);
            }
        }

        public string Certificate
        {
            get
            {
                return this._wireless.Certificate;
            }

            set
            {
                this._wireless.Certificate = value;
                this.OnPropertyChanged(() => this.Certificate);
            }
        }

        public DropDownItem WirelessEncryption
        {
            get
            {
                // With no stored encryption, the first dropdown item is shown but not written back
                // to the profile. A stored value that matches no item yields null.
                return string.IsNullOrEmpty(this._wireless.Encryption) ? this.EncryptionTypes.FirstOrDefault() : this.EncryptionTypes.FirstOrDefault(m => m.Value == this._wireless.Encryption);
            }

            set
            {
                // Only the item's value string is stored; the scripter later maps it to a cipher
                // name.
                this._wireless.Encryption = value.Value;
                this.OnPropertyChanged(() => this.WirelessEncryption);
            }
        }

        public List<string> WirelessNetworkList
        {
            get
            {
                try
                {
                    // Stays empty when the library file is absent, so the caller gets an empty
                    // list rather than a load failure.
                    var list = new List<string>();

                    // This DLL is only on Windows 7/8/10. If it's not there, this function should not be called.
                    if (File.Exists(_wlanApiFileLocation))
                    {
                        var client = new WlanClient();

                        // Results from every WLAN interface are merged, so an SSID seen by two
                        // adapters appears twice until Distinct runs below.
                        var networks = client.Interfaces.SelectMany(iface => iface.GetAvailableNetworkList(0));

                        // The reported SSID length bounds the decode so padding bytes past it are
                        // ignored. SSIDs rejected by ParseSsid come back empty and are dropped by
                        // the whitespace filter.
                        list = networks.Select(network => ParseSsid(network.dot11Ssid.SSID, (int)network.dot11Ssid.SSIDLength)).Where(name => !string.IsNullOrWhiteSpace(name)).Distinct().ToList();
                    }

                    return list;
                }
                catch (Exception e)
                {
                    _log.ErrorFormat("Exception loading wireless network SSIDs: {0}", e);
                    // The exception is logged and turned into the scan error flag plus an empty
                    // list, so the binding never sees it.
                    WirelessScanError = true;
                    return new List<string>();
                }
            }
        }

        public bool WirelessNameEnteredManually
        {
            get
            {
                return this._wirelessNameEnteredManually;
            }

            set
            {
                this._wirelessNameEnteredManually = value;
                this.OnPropertyChanged(() => this.WirelessNameEnteredManually);
                // WirelessName is re-announced because its getter behaves differently in the two
                // modes.
                this.OnPropertyChanged(() => this.WirelessName);
            }
        }

        public bool WirelessNameError
        {
            get
            {
                return this._wirelessNameError;
            }

            set
            {
                this._wirelessNameError = value;
                this.OnPropertyChanged(() => this.WirelessNameError);
            }
        }

        public bool WirelessKeyError
        {
            get
            {
                return this._wirelessKeyError;
            }

            set
            {
                this._wirelessKeyError = value;
                this.OnPropertyChanged(() => this.WirelessKeyError);
            }
        }

        public bool WirelessKeyErrorLength
        {
            get
            {
                return this.__wirelessKeyErrorlength;
            }

            set
            {
                this.__wirelessKeyErrorlength = value;
                this.OnPropertyChanged(() => this.WirelessKeyErrorLength);
            }
        }

        /// <summary>
        /// IDataErrorInfo column indexer: the UI calls it with a bound property name and shows any
        /// non-empty result as that field's error. As a side effect it sets the field's flags and
        /// recomputes HasUiErrors. Any other field name returns an empty string but still
        /// recomputes HasUiErrors from the current flags.
        /// </summary>
        public string this[string dataFieldName]
        {
            get
            {
                var result = string.Empty;

                switch (dataFieldName)
                {
                    case "WirelessName":
                        // check if connecting to a network is needed
                        if (string.IsNullOrEmpty(this.WirelessName) && this.ConnectToWireless)
                        {
                            this.WirelessNameError = true;
                            result = "Please enter a wireless name.";
                        }
                        else
                        {
                            this.WirelessNameError = false;
                        }
                        break;
                    case "WirelessKey":
                        if (this.ConnectToWireless)
                        {
                            // Key rules while connecting: empty gives the missing-key error, 1 to
                            // 7 characters give the length error, and 8 or more pass. For example,
                            // "abc123" (6 characters) sets WirelessKeyErrorLength and clears
                            // WirelessKeyError. Each branch sets both flags, so at most one is
                            // true.
                            if (string.IsNullOrEmpty(this.WirelessKey))
                            {
                                // validate for empty key error
                                this.WirelessKeyError = true;
                                this.WirelessKeyErrorLength = false;
                                result = "Please enter a wireless key.";
                            }
                            else if (this.WirelessKey.Length < 8 && this.ConnectToWireless == true && this.WirelessKey.Length >= 1)
                            {
                                // validate for key length error
                                this.WirelessKeyErrorLength = true;
                                this.WirelessKeyError = false;
                                result = "Key should be at least 8 characters.";
                            }
                            else
                            {
                                this.WirelessKeyError = false;
                                this.WirelessKeyErrorLength = false;
                            }
                        }
                        else
                        {
                            this.WirelessKeyError = false;
                            this.WirelessKeyErrorLength = false;
                        }
                        break;
                }

                // Runs after every field check so HasUiErrors reflects the flags of both fields,
                // including one validated on an earlier call.
                this.CheckForErrors();

                return result;
            }
        }

        public List<DropDownItem> EncryptionTypes
        {
            get
            {
                return _encryptionDropdown.Items;
            }
        }

        private void CheckForErrors()
        {
            // The scan error flag is not part of this check, so a failed scan does not block the
            // UI.
            bool hasErrors = this.WirelessNameError || this.WirelessKeyError || this.WirelessKeyErrorLength;

            if (hasErrors)
            {
                base.HasUiErrors = true;
            }
            else
            {
                base.HasUiErrors = false;
            }
        }

        /// <summary>
        /// Create a string from an SSID byte array, while taking null termination and length into account.
        /// </summary>
        /// <param name="dot11Ssid"></param>
        /// <param name="length"></param>
        private string ParseSsid(byte[] dot11Ssid, int length)
        {
            // An empty array makes the index below throw, and a length beyond the array makes the
            // decode throw; both are caught and yield an empty string.
            try
            {/* USE:
 * ref: http://www.wlanprofessionals.com/forums/showthread.php?11751-NDIS-Wireless-network-rsquo-non-printable-character-rsquo-SSID-nightmare
 * /**
* Wireless SSIDs are defined in IEEE 802.11-2007 Clause 7.3.2.1 as a sequence of octets with at most 32 elements.
* Therefore, an SSID consists one or more of the 256 octet values in the ASCII character set.
*
* It is possible, through either API abuse or malice, or a corrupted wireless driver, to produce a byte stream in the
* SSID field that is invalid. It can cause many assumptions within this applet and WLAN libraries to fail. At best, this
* can result in wireless networks being displayed incorrectly; at worst the WLAN API can give an "Unhandled Exception".
*
* Accordingly, if the wireless SSID begins with a "0" then we are going to reject it as invalid.
*
* "0" is the last of the "control codes" in the original ASCII. Most terminals interpret an SSID octet of 00hex as "\0",
* so an SSID with such a beginning is not likely to be what the originator wanted to convey.
*/
                if (dot11Ssid[0] == 0)
                {
                    // The whole raw array is logged as hyphen-separated hex pairs.
                    _log.WarnFormat("Found an SSID starting with a null byte. ({0}) Ignoring...", BitConverter.ToString(dot11Ssid));
                    return string.Empty;
                }

                // Encoding.UTF8 replaces invalid byte sequences with replacement characters
                // instead of throwing, so only out-of-range arguments reach the catch.
                return System.Text.Encoding.UTF8.GetString(dot11Ssid, 0, length);
            }
            catch (Exception e)
            {
                _log.ErrorFormat("Exception parsing SSID. This SSID will not show up in the list. Raw bytes: {0}" + System.Environment.NewLine + "Exception: {1}", BitConverter.ToString(dot11Ssid), e);
                return string.Empty;
            }
        }
    }
}
