/*
 * Assembles the splash screen's version strings from registry values, the hardware lookup file and
 * the running assembly. The constructor runs four registry readers, each with its own try/catch so
 * a missing value only affects its own part, then looks up the hardware name and formats
 * StrImageVersion and StrDeviceVersion. Values a reader could not set keep their defaults, so the
 * text loses parts instead of failing as a whole.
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
    public class SplashViewModel : ViewModelBase
    {
        readonly ILog _log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        int majorVersion;
        int minorVersion;
        int hotFixVersion;
        int deviceMajorVersion;
        int deviceMinorVersion;
        int hardwareModel;
        int releaseCandidate;

        /// <summary>
        /// Either "major.minor" from the two device values, or "" when either of them is missing.
        /// </summary>
        string strDevicepack;

        string strKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\XPeStaging\XPeImage";

        string strValueMajor = "Major Version Number";
        string strValueMinor = "Minor Version Number";
        string strValueHotFix = "Hotfix Version Number";
        string strValueMajorVersion = "Device Major Version";
        string strValueMinorVersion = "Device Minor Version";
        string strValueHardware = "Hardware Model";
        string strValueRC = "Release Candidate";

        string hardwareINI;
        string line;
        string hardwareName;
        private string _strImageVersion;
        /// <summary>
        /// Either " RC" plus the number, or "" for a released image; it is appended directly after
        /// the hotfix number.
        /// </summary>
        private string strRC;
        private string _strDeviceVersion;
        private string _strPTVersion;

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


        public string StrDeviceVersion
        {
            get
            {
                return _strDeviceVersion;
            }
            set
            {
                _strDeviceVersion = value;
                OnPropertyChanged(() => StrDeviceVersion);
            }

        }

        public string StrPTVersion
        {
            get
            {
                return _strPTVersion;
            }
            set
            {
                _strPTVersion = value;
                OnPropertyChanged(() => StrPTVersion);
            }
        }

        /// <summary>
        /// Finds the name for hardwareModel among number=name lines of Assets\hardware.ini beside
        /// the assembly. The last matching line wins, and hardwareName stays null if none matches.
        /// A missing file throws to the constructor's catch.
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
        public SplashViewModel()
        {
         
            

            try
            {
                // Hardwarename must run before Readhardware, which matches lines on
                // hardwareModel.
                ImageVersion();
                DevicePackVersion();
                ReleaseCandidateVersion();
                Hardwarename();
                this.StrPTVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                
                Readhardware();

                // For example, name N, versions 2.1.0 and release candidate 4 give "N Gold Build
                // Ver.2.1.0 RC4"; without a release candidate value the string ends at
                // "Ver.2.1.0".
                this.StrImageVersion = $"{hardwareName} Gold Build Ver.{majorVersion}.{minorVersion}.{hotFixVersion}{strRC}";
                this.StrDeviceVersion = "Device specific image Ver." + strDevicepack;

                _log.Info(StrImageVersion + "and   " + StrDeviceVersion);
            }
            catch
            {
                // Reached mainly when hardware.ini cannot be read; the version parts still come
                // from the readers that succeeded.
                this.StrImageVersion = $"Unknown Model Gold Build Ver.{majorVersion}.{minorVersion}.{hotFixVersion}{strRC}";
                this.StrDeviceVersion = "Device specific image Ver." + strDevicepack;

            }

        }

        public void ImageVersion()
        {


            try
            {
               
              // A missing value returns the default "", or null for a missing key, and either
              // fails the int cast. Numbers read before the failure keep their values and the rest
              // stay 0.
              majorVersion = (int)Microsoft.Win32.Registry.GetValue(strKey, strValueMajor, "");
                minorVersion = (int)Microsoft.Win32.Registry.GetValue(strKey, strValueMinor, "");
                hotFixVersion = (int)Microsoft.Win32.Registry.GetValue(strKey, strValueHotFix, "");

            }
            catch
            {
                _log.Info("Image version is missing from registry");
            }
        }

        public void DevicePackVersion()
        {
          

            try
            {
               
              deviceMajorVersion = (int)Microsoft.Win32.Registry.GetValue(strKey, strValueMajorVersion, "");
                deviceMinorVersion = (int)Microsoft.Win32.Registry.GetValue(strKey, strValueMinorVersion, "");
                // Built only after both casts succeed, so 3 and 7 give "3.7".
                strDevicepack = deviceMajorVersion + "." + deviceMinorVersion;
               

            }
            catch
            {
                strDevicepack = "";
                _log.Info("Device Pack version is missing from registry");
            }


        }

        public void ReleaseCandidateVersion()
        {

            try
            {
               
              // An absent value is treated as a released build, not as an error.
              releaseCandidate = (int)Microsoft.Win32.Registry.GetValue(strKey, strValueRC, "");
                strRC = " RC" + releaseCandidate;
               

            }
            catch
            {
                strRC = "";
                _log.Info("It is released image");
            }


        }

        public void Hardwarename()
        {
            try
            {
                // On failure hardwareModel stays 0, so Readhardware then looks for a line whose
                // key is "0".
                hardwareModel = (int)Microsoft.Win32.Registry.GetValue(strKey, strValueHardware, "");

            }
            catch
            {
                _log.Info("Hardware Model is missing in registry ");

            }
        }

        
    }
}
