using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using TestHarness.EFTSimulator.View;

namespace TestHarness.EFTSimulator.Controller
{
    /// <summary>
    /// This class is responsable to manage ASC localization options. When the propertie files isn't present will only show the message keys.
    /// </summary>
    public class I18NController
    {
        /// <summary>
        /// This properly keeps the translated keys and values. 
        /// </summary>
        public static Dictionary<string, string> TranslatedLanguages { get; set; }

        #region Privates
        /// <summary>
        /// This files is the default file to load language strings
        /// </summary>
        private const string DefaultFile = "resource.properties";

        /// <summary>
        /// This is the name of the resources folder.
        /// </summary>
        private const string ResourcesDirectory = "TestHarness.EFTSimulator.I18N";
        #endregion

        /// <summary>
        /// This method is responsable to read all .properties files on the defined configuration folder, and translate all of then to the properties of the Dictionary
        /// </summary>
        public static void Initialize(Localization localization)
        {
            // The dictionary is replaced before any I/O, so after a failure GetTranslated sees an
            // empty map and returns keys unchanged.
            TranslatedLanguages = new Dictionary<string, string>();
            try
            {
                string fullName = Assembly.GetEntryAssembly().Location;
                string workingDirectory = System.IO.Path.GetFullPath(fullName.Replace(Path.GetFileName(fullName), ""));
                
                // A missing resources folder makes GetFiles throw; that is caught below and the
                // screen shows raw keys.
                string[] files = Directory.GetFiles(Path.Combine(workingDirectory, ResourcesDirectory), "*.properties");

                if (files != null)
                {
                    string file = null;
                    if (localization != null)
                    {
                        // The localized file name is built as
                        // resource_CountryId_Language.properties, for example CountryId BR and
                        // Language pt give resource_BR_pt.properties.
                        file = files.FirstOrDefault(p => Path.GetFileName(p) == string.Format("resource_{0}_{1}.properties", localization.CountryId, localization.Language));
                    }

                    // Any miss on the localized file, including a null localization, falls back to
                    // resource.properties.
                    if (file == null)
                    {
                        Trace.TraceWarning("The configured resource file was not found");
                        file = files.FirstOrDefault(p => Path.GetFileName(p) == DefaultFile);
                    }

                    if (file != null)
                    {
                        var stream = new StreamReader(File.Open(file, FileMode.Open));

                        if (stream != null)
                        {
                            while (stream.Peek() >= 0)
                            {
                                string line = stream.ReadLine();
                                if (!string.IsNullOrEmpty(line))
                                {
                                    // Splitting into at most two parts keeps any further equals
                                    // signs inside the value, so a=b=c gives key a and value b=c.
                                    var part = line.Split(new char[] { '=' }, 2);
                                    // Lines without an equals sign and comment lines starting with
                                    // # are skipped.
                                    if (part.Length > 1 && !part[0].StartsWith("#"))
                                    {
                                        // A duplicate key replaces the earlier one, so the last
                                        // occurrence in the file wins.
                                        if (TranslatedLanguages.ContainsKey(part[0]))
                                        {
                                            TranslatedLanguages.Remove(part[0]);
                                        }
                                        TranslatedLanguages.Add(part[0], part[1]);
                                    }
                                }
                            }
                        }

                        if (TranslatedLanguages.Count > 0)
                            Trace.TraceInformation("The language file has loded sucessfully");
                    }
                    else
                    {
                        Trace.TraceError(string.Format("The default resource file [{0}] was not found", DefaultFile));
                    }
                }
            }
            catch(Exception e)
            {
                Trace.TraceError("Some error occured trying to get language properties due: {0}", e.Message);
            }
        }

        /// <summary>
        /// This method translate the key to translated value
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetTranslated(string key)
        {

            // A key present with an empty value still returns the key rather than an empty string.
            if (TranslatedLanguages != null && TranslatedLanguages.ContainsKey(key))
            {
                var resource = TranslatedLanguages.FirstOrDefault(p => p.Key == key);

                if (!string.IsNullOrEmpty(resource.Value))
                    return resource.Value;
            }
            return key;
        }
    }
}
