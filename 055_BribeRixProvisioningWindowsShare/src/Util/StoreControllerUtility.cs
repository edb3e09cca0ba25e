using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BribeRix.Provisioning.Portable.Core;
using Microsoft.VisualBasic;

namespace BribeRix.Provisioning.Windows.Shared.Util
{
    /// <summary>
    /// State and helpers of a run on a store controller: the plugins marked critical, the
    /// virtual switch flags, and the market and store read from the hosts file.
    /// </summary>
    public static class StoreControllerUtility
    {
        /// <summary>Display names of the critical plugins of the current run; the scripters pass -isCritical by it.</summary>
        public static List<string> pluginCritical = new List<string>();

        /// <summary>True when the profile holds the "Virtual switches" plugin.</summary>
        public static bool isVSExist;

        /// <summary>True once the virtual switches have been built.</summary>
        public static bool isVSCreated;

        public static string marketCode;

        public static string storeNumber;

        private static readonly Regex GlobalStandardName = new Regex(@"^((?:[a-z][a-z]+))(\d+)((?:[a-z][a-z]+))(\d+)$", RegexOptions.IgnoreCase);

        /// <summary>
        /// Finds the IP address of a device in a hosts file (lines of "address name [names...]").
        /// </summary>
        public static Result<string> GetIpAddressByDeviceName(string hostsFile, string deviceName)
        {
            foreach (var entry in ReadHosts(hostsFile))
            {
                if (entry.Value.Any(name => string.Equals(name, deviceName, StringComparison.OrdinalIgnoreCase)))
                {
                    return new Result<string> { Success = true, ErrorMessage = string.Empty, Data = entry.Key };
                }
            }

            return new Result<string> { Success = false, ErrorMessage = string.Format("Device '{0}' was not found in the hosts file.", deviceName), Data = string.Empty };
        }

        /// <summary>
        /// Reads the market code and store number from the first standard computer name
        /// (e.g. NZ00001AIO01) in the Hosts file of the working directory.
        /// </summary>
        public static void ReadMarketFromHosts()
        {
            var hostsFile = CurrentWorkingDirectoryUtility.GetWorkingDirectory() + "\\Hosts";
            foreach (var name in ReadHosts(hostsFile).SelectMany(entry => entry.Value))
            {
                var match = GlobalStandardName.Match(name);
                if (match.Success)
                {
                    marketCode = match.Groups[1].Value.ToUpper();
                    storeNumber = match.Groups[2].Value;
                    return;
                }
            }
        }

        /// <summary>
        /// Encrypts the strPasswd.
        /// </summary>
        /// <param name="strPasswd">The STR passwd.</param>
        /// <returns></returns>
        public static string EncryptPassword(string strPasswd)
        {
            string string_res = null;
            if (strPasswd != "")
            {
                string strDefaultPwd = "[]():;.,#$%&*";
                char c1, c2;
                int i;
                int iLength = 0;
                //initialize string length,length of default password
                iLength = strDefaultPwd.Length;
                for (int j = 1; j <= strPasswd.Length; j++)
                {
                    //read each character of the input string. 
                    c1 = strPasswd.Substring(j - 1, 1)[0];
                    //get the default character,access the string in circular manner using module operator.
                    c2 = strDefaultPwd.Substring((j - 1) % iLength, 1)[0];
                    //do XOR operation.
                    i = c1 ^ c2;
                    //convert result into 3 digit.
                    string_res += i.ToString().PadLeft(3, '0');
                }
            }
            else
            {
                string_res = "";
            }
            return string_res;
        }

        /// <summary>
        /// Decrypts the password.
        /// </summary>
        /// <param name="sText">The s text.</param>
        /// <returns></returns>
        public static string DecryptPassword(string sText)
        {
            string strDefaultPwd = "[]():;.,#$%&*";
            if (string.IsNullOrEmpty(sText))
            {
                return "";
            }
            else
            {
                strDefaultPwd = strDefaultPwd;
                string decrData = "";
                long j2 = 0;
                long iLength = 0;
                decrData = "";
                iLength = strDefaultPwd.Length;
                for (int i = 1; i <= System.Convert.ToInt32(Conversion.Int(sText.Length / 3d)); i++)
                {
                    j2 = i;
                    decrData = decrData + Convert.ToString(Strings.Chr(byte.Parse(sText.Substring(1 + System.Convert.ToInt32(3 * System.Convert.ToInt32((decimal)j2 - 1)) - 1, 3)) ^ Strings.Asc(strDefaultPwd.Substring(System.Convert.ToInt32((j2 - 1) % iLength), 1))));
                }
                return decrData;
            }
        }

        private static IEnumerable<KeyValuePair<string, string[]>> ReadHosts(string hostsFile)
        {
            foreach (var rawLine in File.ReadAllLines(hostsFile))
            {
                var line = rawLine.Split('#')[0].Trim();
                var fields = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length >= 2)
                {
                    yield return new KeyValuePair<string, string[]>(fields[0], fields.Skip(1).ToArray());
                }
            }
        }
    }
}
