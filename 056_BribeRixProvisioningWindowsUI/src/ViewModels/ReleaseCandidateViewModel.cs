/*
 * Builds the release-candidate notice from registry values and a hardware lookup file. The
 * constructor resolves a short Windows name, reads the image version numbers and hardware model
 * number from the staging key, maps the model number to a name through hardware.ini, and then
 * formats the bound properties. Any failure in that sequence drops to one fallback branch that
 * still sets the notice text.
 */
using log4net;
using Microsoft.Win32;
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using BribeRix.Provisioning.Windows.Shared.ViewModels;

namespace BribeRix.Provisioning.Windows.UI.ViewModels
{
    public class ReleaseCandidateViewModel : ViewModelBase
    {
        readonly ILog _log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Set by DetermineOSVersion; stays null for an unrecognized version or a failed read, and
        /// the label then reads "The  image ...".
        /// </summary>
        private string _osVersion; 

        int majorVersion;
        int minorVersion;
        int hotFixVersion;
        int hardwareModel;
        int releaseCandidate;
        
        string hardwareINI;
        private string _driverPack;
        private string line;
        private string hardwareName;
        private string _strImageVersion;
        private string _rclabel;

        string strKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\XPeStaging\XPeImage";
        string strKeyOS = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion";

        string strValueMajor = "Major Version Number";
        string strValueMinor = "Minor Version Number";
        string strValueHotFix = "Hotfix Version Number";
        string strValueHardware = "Hardware Model";
        string strValueRC = "Release Candidate";



        public string DriverPack
        {
            get
            {
                return _driverPack;
            }
            set
            {
                _driverPack = value;
                OnPropertyChanged(() => DriverPack);
            }

        }

        public string RClabel
        {
            get
            {
                return _rclabel;
            }
            set
            {
                _rclabel = value;
                OnPropertyChanged(() => RClabel);
            }

        }

        public string StrImageVersion
        {
            get
            {
                return _strImageVersion;
            }
            set
            {
                _strImageVersion = value;
                OnPropertyChanged(() => StrImageVersion);
            }

        }

        /// <summary>
        /// Scans hardware.ini for number=name lines and keeps the name whose number equals
        /// hardwareModel as decimal text. A later matching line overwrites an earlier one, and with
        /// no match hardwareName stays null. A missing file throws out to the constructor's catch.
        /// </summary>
        public void Readhardware()
        {
            hardwareINI = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\Assets\hardware.ini";
            StreamReader hardwareRead = new StreamReader(hardwareINI);

            while ((line = hardwareRead.ReadLine()) != null)
            {
                string[] strParts = line.Split('=');


                if (strParts[0] == hardwareModel.ToString())
                {
                    hardwareName = strParts[1];
                }
            }

        }
        public ReleaseCandidateViewModel()
        {

            try
            {
                DetermineOSVersion();
                // GetValue returns the default "" for a missing value, or null for a missing key,
                // and neither casts to int, so any absent number throws into the catch. Numbers
                // read before that keep their values and the rest stay 0.
                majorVersion = (int)Microsoft.Win32.Registry.GetValue(strKey, strValueMajor, "");
                minorVersion = (int)Microsoft.Win32.Registry.GetValue(strKey, strValueMinor, "");
                hotFixVersion = (int)Microsoft.Win32.Registry.GetValue(strKey, strValueHotFix, "");
                releaseCandidate = (int)Microsoft.Win32.Registry.GetValue(strKey, strValueRC, "");
                hardwareModel = (int)Microsoft.Win32.Registry.GetValue(strKey, strValueHardware, "");


                Readhardware();

                // For example, name N, versions 2, 1 and 0 and release candidate 4 give "N Gold
                // Build Ver.2.1.0 RC4".
                this.StrImageVersion = $"{hardwareName} Gold Build Ver.{majorVersion}.{minorVersion}.{hotFixVersion} RC{releaseCandidate}";
                // Missing device values come back as the default "", so this yields "." instead of
                // throwing; DWORD values 3 and 7 give "3.7".
                this.DriverPack = Microsoft.Win32.Registry.GetValue(strKey, "Device Major Version", "").ToString() + "." + Microsoft.Win32.Registry.GetValue(strKey, "Device Minor Version", "").ToString();
                this.RClabel = "The " + _osVersion + " image is a release candidate \n Please do not use it in the store,except \n for testing purposes.";

            }
            catch
            {

                // The same label as the try branch, so the notice still shows when version data is
                // missing.
                this.RClabel = "The " + _osVersion + " image is a release candidate \n Please do not use it in the store,except \n for testing purposes.";
                // Shows whatever numbers were read before the failure, e.g. "Unknown Model Gold
                // Build Ver.2.1.0 RC0" when the hardware model was read but hardware.ini could not
                // be.
                this.StrImageVersion = $"Unknown Model Gold Build Ver.{majorVersion}.{minorVersion}.{hotFixVersion} RC{releaseCandidate}";
                this.DriverPack = "";
                _log.Info("Device and image version is missing from registry");

            }

        }

        /// <summary>
        /// "10.0" gives Win 10, "6.3" gives Win 10 only if ProductName contains "10" and Win 8.1
        /// otherwise, and "6.1" gives PR7; any other version leaves _osVersion unset. A missing key
        /// makes GetValue return null, so ToString throws and the empty catch leaves _osVersion
        /// null without logging.
        /// </summary>
        public void DetermineOSVersion()
        {
            try
            {
                string os = Microsoft.Win32.Registry.GetValue(strKeyOS, "CurrentVersion", "").ToString();
                string ProductName = Microsoft.Win32.Registry.GetValue(strKeyOS, "ProductName", "").ToString();
                if (os == "10.0")
                {
                    _osVersion = "Win 10";
                }
                else if (os == "6.3")
                {
                    if (ProductName.Contains("10"))
                    {
                        _osVersion = "Win 10";
                    }
                    else
                    {
                        _osVersion = "Win 8.1";
                    }


                }
                else if (os == "6.1")
                {
                    _osVersion = "PR7";
                }
            }
            catch
            {

            }
        }
    }
}
