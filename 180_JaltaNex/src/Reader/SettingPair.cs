/*
 * Turns a list of XML key/value setting entries into typed window, menu button, fullscreen,
 * virtual keyboard and default menu settings. SettingPair maps one setting element whose key and
 * value are attributes. Settings indexes the whole list by key, then its constructor copies each
 * known key into the matching property. A number that fails to parse becomes 0, a boolean that
 * fails becomes false, and an absent key leaves the property at its default. Setting the virtual
 * keyboard flag also switches the keyboard through SettingsFacade, and a default menu id is copied
 * into the static currentMenuId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace JaltaNex.Reader
{
    [XmlType("setting")]
    public class SettingPair
    {
        private string __key;
        private string __value;

        [XmlAttribute("key")]
        public string key { get => __key; set => __key = value; }

        [XmlAttribute("value")]
        public string value { get => __value; set => __value = value; }
       
    }
    public class Settings
    {
        public const string KEY_WINDOW_WIDTH = "windowwidth";
        public const string KEY_WINDOW_HEIGHT = "windowheight";
        public const string KEY_MENU_BTN_HEIGHT = "buttonheight";
        public const string KEY_MENU_BTN_WIDTH = "buttonwidth";
        public const string KEY_IS_FULLSCREEN = "isfullscreen";
        public const string KEY_SHOW_VIRTUAL_KEYBOARD = "showvirtualkeyboard";
        public const string KEY_DEFAULT_MENU_ID = "defaultmenuid";

        /// <summary>
        /// Built with the default comparer, so keys match case-sensitively: a key of WindowWidth
        /// would not match KEY_WINDOW_WIDTH. Two pairs with the same key make ToDictionary throw,
        /// and so does a null key.
        /// </summary>
        Dictionary<string, string> KeyValDic;
        /// <summary>
        /// Static, so every Settings instance shares it. It is written only when the default menu
        /// key is present; otherwise it keeps its earlier value.
        /// </summary>
        public static string currentMenuId;
        #region setters
        private int __WindowWidth;
        private int __WindowHeight;
        private bool __isWindowMaximized;
        private int __ButtonHeight;
        private int __ButtonWidth;
        private string __defaultMenuId;
        #endregion

        #region Getters
        public int WindowWidth { get => __WindowWidth; set => __WindowWidth = value; }
        public int WindowHeight { get => __WindowHeight; set => __WindowHeight = value; }
        public bool isWindowMaximized { get => __isWindowMaximized; set => __isWindowMaximized = value; }
        public int ButtonHeight { get => __ButtonHeight; set => __ButtonHeight = value; }
        public int ButtonWidth { get => __ButtonWidth; set => __ButtonWidth = value; }
        public string defaultMenuId { get => __defaultMenuId; set => __defaultMenuId = value; }
        /// <summary>
        /// The setter runs SettingsFacade, so the keyboard is enabled or disabled at the moment the
        /// value is assigned.
        /// </summary>
        public bool showVirtualKeyBoard { get {
                return _showVirtualKeyBoard;
            } internal set {
                _showVirtualKeyBoard = value;
                SettingsFacade.setVirtualKeyBoardState(value);
            } }

        #endregion
        bool _showVirtualKeyBoard = false;
        /// <summary>
        /// A null list makes ToDictionary throw before any setting is applied.
        /// </summary>
        public  Settings(List<SettingPair> list)
        {
            KeyValDic = list.ToDictionary(o => o.key, o => o.value);
            //generate known variables
            setPreDefinedVals();
        }
        private void setPreDefinedVals()
        {            
            
                // Each property is assigned only when its key exists, so missing entries keep 0,
                // false or null. When its key is absent, the keyboard facade is never called.
                if (KeyValDic.ContainsKey(KEY_WINDOW_WIDTH))
                    WindowWidth = getInt(getValueByKey(KEY_WINDOW_WIDTH));
                if (KeyValDic.ContainsKey(KEY_WINDOW_HEIGHT))
                    WindowHeight = getInt(getValueByKey(KEY_WINDOW_HEIGHT));
                if (KeyValDic.ContainsKey(KEY_IS_FULLSCREEN))
                    isWindowMaximized = getBool(getValueByKey(KEY_IS_FULLSCREEN));
                if (KeyValDic.ContainsKey(KEY_MENU_BTN_HEIGHT))
                    ButtonHeight = getInt(getValueByKey(KEY_MENU_BTN_HEIGHT));
                if (KeyValDic.ContainsKey(KEY_MENU_BTN_WIDTH))
                    ButtonWidth = getInt(getValueByKey(KEY_MENU_BTN_WIDTH));
                if(KeyValDic.ContainsKey(KEY_SHOW_VIRTUAL_KEYBOARD))
                    showVirtualKeyBoard = getBool(getValueByKey(KEY_SHOW_VIRTUAL_KEYBOARD));
                
            // Keeps the raw string without parsing and also publishes it as the shared
            // currentMenuId.
            if (KeyValDic.ContainsKey(KEY_DEFAULT_MENU_ID)) {
                defaultMenuId = getValueByKey(KEY_DEFAULT_MENU_ID);
                currentMenuId = defaultMenuId;
            }

        }
        /// <summary>
        /// Boolean.TryParse ignores case and surrounding spaces: " TRUE " gives true, while "1",
        /// "yes" or null leave false.
        /// </summary>
        private bool getBool(string str)
        {
            bool res = false;
            Boolean.TryParse(str, out res);
            return res;
        }
        /// <summary>
        /// "1024" gives 1024. "12.5", "abc", null and out-of-range values such as "99999999999" all
        /// fail to parse and give 0.
        /// </summary>
        private int getInt(string str)
        {
            int res = 0;
            Int32.TryParse(str, out res);
            return res;            
        }
        /// <summary>
        /// Returns null for an absent key. The constructor path checks ContainsKey first, so it
        /// never reaches the null case.
        /// </summary>
        private string getValueByKey(string key)
        {
            if (KeyValDic.ContainsKey(key))
                return KeyValDic[key];
            return null;
        }
    }
}
