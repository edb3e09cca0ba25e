/*
 * Supports restaging a machine. It reads an administrator user name and encrypted password from
 * config.ini in the working directory and decrypts the password. It can then write both to the
 * Winlogon registry key so Windows signs that account in automatically. It also turns the name
 * read from Scripts\Windows\computername.txt into a profile path, stored in the public static
 * filename. The credentials sit in static fields filled by GetAdminCredentials, which the
 * constructor calls; SetAutoAdminlogon depends on that having run first.
 */
using log4net;
using Microsoft.VisualBasic;
using Microsoft.Win32;
using System;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Linq;

namespace BribeRix.Provisioning.Windows.UI.Common
{
    /// <summary>
    /// Represents the restage functionality functionality
    /// </summary>
    public class RestageFunctionality
    {
        private static string strDefaultPwd = "[]():;.,#$%&*";
        private static int iLength = 0;
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static string _userName;
        public static string _encryptedPassword;
        public static string _password;
        private string content;
        private static string SC_Password;
        public string path;
        public static string filename;


        /// <summary>
        /// Resolved once per instance, when the object is created.
        /// </summary>
        private string FILE_PATH = String.Concat(BribeRix.Provisioning.Windows.Shared.Util.CurrentWorkingDirectoryUtility.GetWorkingDirectory(), @"\Scripts\Windows\computername.txt");
        private readonly object _fileLock = new object();

        /// <summary>
        /// Ctor
        /// </summary>
        public RestageFunctionality()
        {
            GetAdminCredentials();
        }

        /// <summary>
        /// reads the administrator credentials from congig.ini
        /// </summary>
        public static void GetAdminCredentials()
        {
            try
            {
                _password = string.Empty;
                var path = BribeRix.Provisioning.Windows.Shared.Util.CurrentWorkingDirectoryUtility.GetWorkingDirectory();
                var filePath = path + "\\config.ini";
                // Lines are matched by prefix and split on '=', keeping the segment after the
                // first '='; for example, "ADMINISTRATOR_USER_NAME=admin" gives "admin". A
                // matching line with no '=' throws and is logged. If a key appears twice, the
                // later line wins.
                var oReader = new System.IO.StreamReader(filePath);
                string s = "";
                while ((s = oReader.ReadLine()) != null)
                {
                    if (s.StartsWith("ADMINISTRATOR_USER_NAME"))
                    {
                        string[] username = s.Split('=');
                        _userName = username[1];
                    }
                    if (s.StartsWith("ADMINISTRATOR_PASSWORD"))
                    {
                        string[] ps = s.Split('=');
                        _encryptedPassword = ps[1];
                    }
                }
                // _password was cleared first, so any failure up to this point leaves it empty.
                _password = BribeRix.Provisioning.Windows.Shared.Util.StoreControllerUtility.DecryptPassword(_encryptedPassword);
                oReader.Close();
            }
            catch (Exception e)
            {
                _log.Error(e.Message);
            }
        }
        /// <summary>
        /// Reads the profile name from the computer name file.
        /// </summary>
        public void ProfileName()
        {
            // content stays null when the file is absent, which ChangeprofiletoAutomatic treats as
            // nothing to do.
            lock (_fileLock)
            {
                if (File.Exists(FILE_PATH))
                {
                    content = File.ReadAllText(FILE_PATH);
                }
            }
        }

        /// <summary>
        /// Checks the file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="directory">The directory.</param>
        /// <returns></returns>
        private static bool CheckIfFileExists(string fileName, string directory)
        {
            // Searches the directory, then its subdirectories depth-first, comparing full paths
            // case-insensitively and stopping at the first match. A missing directory yields
            // false.
            bool fileExists = false;
            string fileNameToCheck = Path.Combine(directory, fileName);
            if (Directory.Exists(directory))
            {
                fileExists = Directory.GetFiles(directory).Any(x => x.Equals(fileNameToCheck, StringComparison.OrdinalIgnoreCase));
                if (!fileExists)
                {
                    foreach (var subDirectory in Directory.GetDirectories(directory))
                    {
                        fileExists = CheckIfFileExists(fileName, subDirectory);
                        if (fileExists)
                        {
                            break;
                        }
                    }
                }
            }
            return fileExists;
        }
        public void ChangeprofiletoAutomatic()
        {
            ProfileName();
            if (content == null)
            {
                return;
            }
            path = Path.Combine(BribeRix.Provisioning.Windows.Shared.Util.CurrentWorkingDirectoryUtility.GetWorkingDirectory(), "Profiles");
            // Example: a file containing "Store12" and a newline gives the working directory's
            // Profiles\Store12.xml, since Trim drops the surrounding whitespace.
            filename = Path.Combine(path, content.Trim() + ".xml");
        }

        private static RegistryView GetRegistryView()
        {
            // Picks the native registry view, so a 32-bit process still writes the 64-bit Winlogon
            // key on a 64-bit system.
            return (Environment.Is64BitOperatingSystem) ? RegistryView.Registry64 : RegistryView.Registry32;
        }

        /// <summary>
        /// Sets the automatic windows logon credentials
        /// </summary>
        public static void SetAutoAdminlogon()
        {
            using (RegistryKey hkLM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, GetRegistryView()))
            {
                // Setting AutoAdminLogon and ForceAutoLogon to "1" makes Windows sign in with
                // DefaultUserName and DefaultPassword, here the values read from config.ini.
                using (RegistryKey winlogon = hkLM.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\Winlogon", RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.FullControl))
                {
                    winlogon.SetValue("AutoAdminLogon", "1");
                    winlogon.SetValue("ForceAutoLogon", "1");
                    winlogon.SetValue("DefaultUserName", _userName);
                    winlogon.SetValue("DefaultPassword", _password);
                    winlogon.Close();
                }
            }

        }
    }
}
