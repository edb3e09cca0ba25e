/*
 * Looks up display strings by key in a shared dictionary loaded from a list of language words.
 * Keys are lowercased on load and on lookup, so matching ignores case. translateString returns the
 * key itself when no dictionary is loaded, the key is missing, or its value is empty, so an
 * untranslated key such as #execute still shows as text. The named properties and ErrorCodeToStr
 * wrap fixed keys.
 */
using JaltaNex.Reader;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JaltaNex
{
    public class StringGenerator
    {
        private static  Dictionary<string, string> words;

        /// <summary>
        /// Any error code not listed falls back to the #unknownerror text.
        /// </summary>
        internal static string ErrorCodeToStr(JaltaNex.Error.ERROR_CODE err)
        {
            switch (err)
            {
                case Error.ERROR_CODE.CANNOT_CREATE_ACTION:
                    return translateString("#ERR_CANNOT_CREATE_ACTION");
                case Error.ERROR_CODE.CANNOT_CREATE_DEPENDENT_ACTION:
                    return translateString("#ERR_CANNOT_CREATE_DEPENDENT_ACTION");
                case Error.ERROR_CODE.ERROR:
                    return translateString("#error");
                case Error.ERROR_CODE.ERROR_ON_EXECUTE_ACTION:
                    return translateString("#ERROR_ON_EXECUTE_ACTION");
                default:
                    return translateString("#unknownerror");
            }
        }
        public static string INVALID
        {
            get
            {
                return translateString("#invalid");
            }

        }
        /// <summary>
        /// Null or empty input gives an empty string. With words holding #next as Next, both #NEXT
        /// and #next give Next, while #missing comes back unchanged.
        /// </summary>
        public static String translateString(String wordToTranslate)
        {
            if (String.IsNullOrEmpty(wordToTranslate))
                return "";
            String output = wordToTranslate;
            if (words != null && words.ContainsKey(wordToTranslate.ToLower()))
            {
                String varString = words[wordToTranslate.ToLower()];
                if (!String.IsNullOrEmpty(varString))
                    output = varString;
            }
            return output;
        }
        public static string ERROR
        {
            get
            {
                return translateString("#error");
            }
        }
        public static string NOT_ENTERED
        {
            get
            {
                return translateString("#notentered");
            }
        }
        public static string EXECUTE_CURRENT_ACTION
        {
            get
            {
                return translateString("#execute_current_action");
            }
        }
       
        public static string ErrorOnAction
        {
            get
            {
                return translateString("#error_on_action");
            }
        }

        public static string APP_TITLE  {  get   {  return translateString("#teknisyenmenu");  } }

        /// <summary>
        /// Replaces the whole dictionary. Keys that are equal after lowercasing, such as #Error and
        /// #error, make ToDictionary throw, and the previous dictionary stays in place.
        /// </summary>
        internal static void setDictionary(List<LanguageWord> list)
        {
            words = list.ToDictionary(o=>o.key.ToLower(),o=>o.value);
        }
    }
}
