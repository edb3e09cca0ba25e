/*
 * Reads credentials from config.ini in the working directory and stores the result in the public
 * static _password field, so callers run one of the two loaders and then read that field. Each
 * loader scans every line, splits each matching line on '=' and takes the second piece, so the
 * last matching line wins. The administrator value always goes through
 * StoreControllerUtility.DecryptPassword after the scan. For the POS user, encrypted lines are
 * decrypted and plain lines are used as they are.
 */
using log4net;
using System;
using System.Linq;
using BribeRix.Provisioning.Windows.Shared.Util;
using BribeRix.Provisioning.Portable.Core;

using System.IO;

namespace BribeRix.Provisioning.Windows.Shared.Util
{
    /// <summary>
    /// Utility class for password management.
    /// </summary>
    public static class PasswordFromConfig
    {
        /// <summary>
        /// Keeps its value between calls and is only overwritten when a matching line is found.
        /// </summary>
        private static string _encryptedPassword;
        public static string _password;

        private static string SC_Password;

        /// <summary>
        /// This method will grab the Administrator password from the  config.ini
        /// </summary>
        public static void GetAdminCredentials()
        {

            string configPath = CurrentWorkingDirectoryUtility.GetWorkingDirectory() + @"\config.ini";

            //Pass the file path and file name to the StreamReader constructor
            StreamReader sr = new StreamReader(configPath);

            string line = "";

            while ((line = sr.ReadLine()) != null)
            {
                // StartsWith is a prefix test, so any line that begins with this key counts as a
                // match.
                if (line.StartsWith("ADMINISTRATOR_PASSWORD"))
                {
                    // Only the text between the first and second '=' is kept; for
                    // ADMINISTRATOR_PASSWORD=abc the value is abc.
                    string[] breakDown = line.Split('=');
                    _encryptedPassword = breakDown[1];

                }
            }
            _password = StoreControllerUtility.DecryptPassword(_encryptedPassword);
            sr.Close();
        }


        /// <summary>
        /// This method will grab the POS password from the config.ini.
        /// </summary>
        public static void GetNewPOSCredentials() 
        {
            string configPath = CurrentWorkingDirectoryUtility.GetWorkingDirectory() + @"\config.ini";
            StreamReader sr = new StreamReader(configPath);
            string line = "";

            while ((line = sr.ReadLine()) != null)
            {
                // The _ENC test has to come first. POS_USER_PASSWORD is a prefix of
                // POS_USER_PASSWORD_ENC, so with the tests in the other order, encrypted lines
                // would be taken as plain text.
                if (line.StartsWith("POS_USER_PASSWORD_ENC"))
                {
                    string[] breakDown = line.Split('=');
                    string encryptedPassword = breakDown[1];
                    _password = StoreControllerUtility.DecryptPassword(encryptedPassword);
                }
                else if (line.StartsWith("POS_USER_PASSWORD"))
                {
                    string[] breakDown = line.Split('=');
                    _password = breakDown[1];
                }

            }
            sr.Close();
        }
    }
}
