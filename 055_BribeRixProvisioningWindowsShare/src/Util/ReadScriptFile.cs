/*
 * Prepares a PowerShell script to run locally. GetScript copies the given script into a
 * PowershellScripts folder under the working directory. It then reads a fixed set of machine-level
 * environment variables whose names begin with "$" and passes the copy and those values to
 * ReplaceValueinScript, which rewrites the file in place. The path of the rewritten copy is
 * returned. The target path and the key table live in static fields, so each call replaces the
 * state left by the previous one.
 */
using System;
using System.Reflection;
using log4net;
using System.IO;
using System.Collections;
using System.Text.RegularExpressions;

namespace BribeRix.Provisioning.Windows.Shared.Util
{
    public static class ReadScriptFile
    {
        private static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
       /// <summary>
       /// Computed once, when the class is first used, from whatever the working directory is at
       /// that moment.
       /// </summary>
       private static string updatedScriptdirectory = CurrentWorkingDirectoryUtility.GetWorkingDirectory() + @"\PowershellScripts";
       private static string localps1;
      private static  Hashtable ht = new Hashtable();
        private static string scriptVal;

        public static string GetScript(string ps1)
        {
            // The table is shared across calls, so it is emptied first; Hashtable.Add throws if a
            // key from an earlier call is still present.
            ht.Clear();            
            if (!Directory.Exists(updatedScriptdirectory))
            {
                Directory.CreateDirectory(updatedScriptdirectory);
            }

            string split = @"\";
            string srcscript = string.Empty;
            // For example, "\\host\share\setup.ps1" gives srcscript "setup.ps1" and localps1
            // "<working dir>\PowershellScripts\setup.ps1". With no backslash at all, lastIndex is
            // -1 and the whole string becomes the file name.
            var lastIndex = ps1.LastIndexOf(split);
            if ((lastIndex + split.Length) < ps1.Length)
            {
                srcscript = ps1.Substring(lastIndex + split.Length);
               localps1= updatedScriptdirectory + @"\" + srcscript;                
           }            
            // The third argument is true, so any earlier copy with the same name is overwritten.
            File.Copy(ps1,localps1 , true);           
           
            // The variable names keep their leading "$" and are the exact text searched for in the
            // script. A variable that is unset or empty adds no key, so its placeholder stays in
            // the script as written.
            string skey = "$StoreNumber";            
            string sVal = Environment.GetEnvironmentVariable(skey, EnvironmentVariableTarget.Machine);
            if (!string.IsNullOrEmpty(sVal)) { ht.Add(skey.Trim(), sVal.Trim()); }            

            skey = "$DeviceNumber";            
            sVal = Environment.GetEnvironmentVariable(skey, EnvironmentVariableTarget.Machine);
            if (!string.IsNullOrEmpty(sVal)) { ht.Add(skey.Trim(), sVal.Trim()); }            

            skey = "$ServerIP";            
            sVal = Environment.GetEnvironmentVariable(skey, EnvironmentVariableTarget.Machine);
            if (!string.IsNullOrEmpty(sVal)) { ht.Add(skey.Trim(), sVal.Trim()); }            

            skey = "$Market";            
            sVal = Environment.GetEnvironmentVariable(skey, EnvironmentVariableTarget.Machine);
            if (!string.IsNullOrEmpty(sVal)) { ht.Add(skey.Trim(), sVal.Trim()); }            

            skey = "$ServerName";            
            sVal = Environment.GetEnvironmentVariable(skey, EnvironmentVariableTarget.Machine);
            if (!string.IsNullOrEmpty(sVal)) { ht.Add(skey.Trim(), sVal.Trim()); }            

            skey = "$DeviceName";            
            sVal = Environment.GetEnvironmentVariable(skey, EnvironmentVariableTarget.Machine);
            if (!string.IsNullOrEmpty(sVal)) { ht.Add(skey.Trim(), sVal.Trim()); }            
           
            skey = "$Model";
            sVal = Environment.GetEnvironmentVariable(skey, EnvironmentVariableTarget.Machine);
            if (!string.IsNullOrEmpty(sVal)) { ht.Add(skey.Trim(), sVal.Trim()); }
            
            ReplaceValueinScript(localps1, ht);
            return localps1;
        }

        public static void ReplaceValueinScript(string filename, Hashtable ht)
        {
            StreamReader oReader = new StreamReader(filename);
            // The file is read whole and the reader is closed before the writer opens it, because
            // the StreamWriter truncates that same file. Lines are split only on CRLF.
            String[] lines = Regex.Split(oReader.ReadToEnd(), "\r\n");
            oReader.Close();
            StreamWriter sw = new StreamWriter(filename);
            
            for (int j = 0; j < lines.Length; j++)
            {
                foreach (var key in ht.Keys)
                {
                    // This is plain substring replacement, not a regex, and it replaces every
                    // occurrence of the key in the line with the trimmed value.
                    if (lines[j].Contains(key.ToString()))
                    {
                        lines[j] = lines[j].Replace(key.ToString(), ht[key].ToString());
                    }
                }
              sw.WriteLine(lines[j]);
            }
            sw.Close();
        }
    }
}
