/*
 * Parses a text of key,value pairs separated by semicolons into a sorted string map and answers
 * lookups from it. The constructor stores whether the empty key may act as a default before
 * parsing, because parsing drops an empty key when it may not. Lookups fall back to the empty
 * key's value, to an empty string, or to the key itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BribeRix.Hydra.NewPOS6Publisher
{
    public class SettingDictionary : SortedDictionary<string, string>
    {
        private const char ITEM_SEPARATOR = ';';
        private const char VALUE_SEPARATOR = ',';

        /// <remarks>isDefaultAllowed==false</remarks>
        public SettingDictionary(string mappingText) : this(mappingText, false)
        {
        }

        public SettingDictionary(string mappingText, bool defaultAllowed)
        {
            // Must be set before Initialize, which reads it to decide whether to keep an empty
            // key.
            isDefaultAllowed = defaultAllowed;
            Initialize(mappingText);
        }

        private void Initialize(string mappingText)
        {
            if (mappingText == null)
            {
                LoggerUtil.LogMessage(5700, "SettingDictionary: empty string.");
                return;
            }
            string[] itemPairs = mappingText.Split(ITEM_SEPARATOR);
            for (int i = 0; i < itemPairs.Count(); i++)
            {
                // Text after a second comma is dropped, so "A,1,2" maps A to "1".
                string[] keyValuePair = itemPairs[i].Split(VALUE_SEPARATOR);
                // The first pair for a key wins, and later duplicates are only logged.
                if (ContainsKey(keyValuePair[0]))
                {
                    // key already included, ignored
                    LoggerUtil.LogMessage(1700,
                        string.Format("Existing key, pair ignored: {0}", itemPairs[i]));
                    continue;
                }
                // An empty item, such as the one after a trailing semicolon, also yields the empty
                // key here.
                if (keyValuePair[0] == "" && !isDefaultAllowed)
                {
                    // this is the default key but it is not allowed, ignored
                    LoggerUtil.LogMessage(1701,
                        string.Format("Default key but it is not allowed, pair ignored: {0}", itemPairs[i]));
                    continue;
                }
                // A bare "B" stores B with an empty value.
                if (keyValuePair.Count() == 1)
                {
                    // one item means empty value for key only
                    Add(keyValuePair[0], "");
                }
                else
                {
                    // include in dictionary
                    Add(keyValuePair[0], keyValuePair[1]);
                }
            }
        }
        private bool isDefaultAllowed;

        public string LookUp(string key)
        {
            return LookUp(key, true);
        }

        /// <summary>
        /// For the text "A,1;,9" with defaults allowed, LookUp("C") returns "9" and LookUp("C",
        /// false) returns "".
        /// </summary>
        public string LookUp(string key, bool defaultNeeded)
        {
            // unconditionally reject default request if default is not allowed
            bool actuallyUseDefault = isDefaultAllowed && defaultNeeded;
            string val;
            bool found = TryGetValue(key, out val);

            if (found)
            {
                return val;
            }
            // check for default if allowed
            if (actuallyUseDefault)
            {
                if (TryGetValue("", out val))
                {
                    return val;
                }
                return "";
            }
            return "";
        }

        /// <summary>
        /// If not found, then return the same key as a string for value
        /// </summary>
        public string LookUpWithIdentityDefault(string key)
        {
            string value = LookUp(key, false);
            // An empty result also comes from a key stored with an empty value, so that key is
            // returned as well.
            if (value == "")
            {
                return key;
            }
            return value;
        }
    }
}
