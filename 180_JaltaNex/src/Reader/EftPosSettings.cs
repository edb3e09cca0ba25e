/*
 * Reads EFT-POS settings from key/value pairs and overwrites the static defaults ECROptions and
 * GMP3Version when their keys are present. Because both fields are static, the values are shared
 * by all instances and stay after the constructor returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JaltaNex.Reader
{
    public class EftPosSettings
    {
        /// <summary>
        /// Default list, replaced whole when "ecroptions" is configured.
        /// </summary>
        public static List<int> ECROptions = new List<int>() { 1, 2, 4, 8, 16, 32, 64, 128, 256 };

        public enum GMP3VERSION
        {
            V2 = 2,
            V3 = 3
        }

        public static int GMP3Version = (int)GMP3VERSION.V2;
        

        private const string KEY_ECROPTIONS = "ecroptions";
        private const string KEY_GMP3VERSION = "gmp3version";

        private Dictionary<string, string> KeyValDic;

        public EftPosSettings(List<SettingPair> list)
        {
            // ToDictionary throws on a duplicate key, so each key may appear only once.
            KeyValDic = list.ToDictionary(o => o.key, o=>o.value);

            setPreDefinedVals();
        }

        private void setPreDefinedVals()
        {
            if(KeyValDic.ContainsKey(KEY_ECROPTIONS))
                ECROptions = getIntList(getValueByKey(KEY_ECROPTIONS));

            if (KeyValDic.ContainsKey(KEY_GMP3VERSION))
                GMP3Version = getInt(getValueByKey(KEY_GMP3VERSION));
        }

        private List<int> getIntList(string param)
        {
            List<int> ints = new List<int>();
            // Comma-separated; a piece that does not parse becomes 0, so "1,x,4" yields [1, 0, 4].
            string[] strs = param.Split(',');
            foreach (string s in strs)
            {
                ints.Add(getInt(s));
            }

            return ints;
        }

        private int getInt(string str)
        {
            int i = 0;
            // TryParse leaves i at 0 on failure, which is what gets returned.
            Int32.TryParse(str, out i);
            return i;
        }

        private string getValueByKey(string key)
        {
            if(KeyValDic.ContainsKey(key))
                return KeyValDic[key];
            else 
                return null;
        }
    }
}
