/*
 * Parses a string such as "a,1;b,2;,9" into a sorted key-value map: items are split on semicolons,
 * and each item's key and value on commas. An empty key, as in ",9", acts as a default entry.
 * LookUp falls back to it when defaults are allowed, and LookUpWithIdentityDefault returns the key
 * itself when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BribeRix.Hydra.NewPOS6Publisher
{
    public class SettingDictionary : SortedDictionary<String, String>
    {
        private const char ITEM_SEPARATOR = ';';
        private const char VALUE_SEPARATOR = ',';

        /// <summary>
        /// Set once in the constructor; it decides both whether an empty key is stored and whether
        /// LookUp may fall back to it.
        /// </summary>
        private bool isDefaultAllowed;

        public SettingDictionary(String s)
            : this(s, false)
        {
            //empty
        }

        public SettingDictionary(String s, bool defaultAllowed)
        {
            isDefaultAllowed = defaultAllowed;
            Initialize(s);
        }

        private void Initialize(String s)
        {
            if (s == null)
            {
                // A null string leaves the dictionary empty. An empty string is not null: it
                // becomes one empty-key item, which is stored only when defaults are allowed.
                LoggerUtil.LogMessage(5700, "SettingDictionary: empty string.");
                return;
            }
            String[] itemArray = s.Split(ITEM_SEPARATOR);
            String[] valueArray;
            for (int itemIndex = 0; itemIndex < itemArray.Count(); itemIndex++)
            {
                valueArray = itemArray[itemIndex].Split(VALUE_SEPARATOR);
                // The first occurrence of a key wins and later duplicates are logged and dropped.
                // Parts after a second comma are ignored, so "a,1,2" stores a=1, and an item
                // without a comma stores an empty value. A trailing semicolon yields an empty
                // item, which is treated as the default key.
                if (ContainsKey(valueArray[0]))
                {
                    LoggerUtil.LogMessage(1700, String.Format("Existing key, pair ignored: {0}", itemArray[itemIndex]));
                }
                else if (valueArray[0] == "" && !isDefaultAllowed)
                {
                    LoggerUtil.LogMessage(1701, String.Format("Default key but it is not allowed, pair ignored: {0}", itemArray[itemIndex]));
                }
                else if (valueArray.Count() == 1)
                {
                    Add(valueArray[0], "");
                }
                else
                {
                    Add(valueArray[0], valueArray[1]);
                }
            }
        }

        public String LookUp(String key)
        {
            return LookUp(key, true);
        }

        public String LookUp(String key, bool defaultNeeded)
        {
            bool defaultIsOn = isDefaultAllowed && defaultNeeded;
            String value;
            if (TryGetValue(key, out value))
            {
                return value;
            }
            else if (defaultIsOn)
            {
                if (TryGetValue("", out value))
                {
                    return value;
                }
                else
                {
                    // A miss returns an empty string, so callers cannot tell a missing key from a
                    // key stored with an empty value.
                    return "";
                }
            }
            else
            {
                return "";
            }
        }

        public String LookUpWithIdentityDefault(String key)
        {
            // The default fallback is turned off here, so a key "x" with no entry returns "x"; a
            // key stored with an empty value also returns the key itself.
            var lookupResult = LookUp(key, false);
            if (lookupResult == "")
            {
                return key;
            }
            else
            {
                return lookupResult;
            }
        }
    }
}
