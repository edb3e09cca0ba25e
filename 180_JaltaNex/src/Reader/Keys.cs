/*
 * Reads configured key bindings and turns each of the seven named entries into the integer value
 * of a WPF Key. Entries are looked up by the fixed names BACK, ENTER, UP, DOWN, ESCAPE, RIGHT and
 * LEFT, and any other entries are ignored. A binding whose entry is absent keeps the int default
 * 0, which is the value of Key.None. A binding whose text cannot be parsed gets -1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Xml.Serialization;

namespace JaltaNex.Reader
{
    [XmlType("key")]
    public class KeyPair
    {
        [XmlAttribute("key")]
        public string key { get; set; }

        [XmlAttribute("value")]
        public string value { get; set; }
    }

    public class Keys
    {
        public const string KEY_BACK = "BACK";
        public const string KEY_ENTER = "ENTER";
        public const string KEY_UP = "UP";
        public const string KEY_DOWN = "DOWN";
        public const string KEY_ESCAPE = "ESCAPE";
        public const string KEY_RIGHT = "RIGHT";
        public const string KEY_LEFT = "LEFT";

        private Dictionary<string, string> KeyValDic;

        /// <summary>
        /// Set only when the matching entry exists.
        /// </summary>
        public int BACK { get; set; }

        public int ENTER { get; set; }

        public int UP { get; set; }

        public int DOWN { get; set; }

        public int ESCAPE { get; set; }

        public int RIGHT { get; set; }

        public int LEFT { get; set; }

        public Keys(List<KeyPair> list)
        {
            // Duplicate keys make ToDictionary throw, so the constructor fails.
            KeyValDic = list.ToDictionary(o => o.key, o => o.value);

            setPreDefinedKeys();
        }

        private void setPreDefinedKeys()
        {
            if (KeyValDic.ContainsKey(KEY_BACK))
                BACK = getEnum(getValueByKey(KEY_BACK));

            if (KeyValDic.ContainsKey(KEY_ENTER))
                ENTER = getEnum(getValueByKey(KEY_ENTER));

            if (KeyValDic.ContainsKey(KEY_UP))
                UP = getEnum(getValueByKey(KEY_UP));

            if (KeyValDic.ContainsKey(KEY_DOWN))
                DOWN = getEnum(getValueByKey(KEY_DOWN));

            if (KeyValDic.ContainsKey(KEY_ESCAPE))
                ESCAPE = getEnum(getValueByKey(KEY_ESCAPE));

            if (KeyValDic.ContainsKey(KEY_RIGHT))
                RIGHT = getEnum(getValueByKey(KEY_RIGHT));

            if (KeyValDic.ContainsKey(KEY_LEFT))
                LEFT = getEnum(getValueByKey(KEY_LEFT));
        }

        private int getEnum(string p)
        {
            Key k = Key.None;
            try
            {
                // Takes the text after the first dot, so "Key.Enter" parses to Key.Enter. Text
                // with no dot throws IndexOutOfRangeException, and a name that does not match
                // exactly, since the parse is case-sensitive, throws as well. Both are caught and
                // return -1.
                k = (Key)Enum.Parse(typeof(Key), p.Split('.')[1]);
            }
            catch(Exception)
            {
                return -1;
            }
            return (int)k;
        }

        private string getValueByKey(string key)
        {
            if (KeyValDic.ContainsKey(key))
                return KeyValDic[key];
            else
                return null;
        }
    }
}
