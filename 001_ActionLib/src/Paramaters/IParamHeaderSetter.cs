/*
 * Edits printer header lines and turns them into a single string. setData splits each incoming
 * line into a two-character print-option code and its text for the HeaderDisplayer. getValue
 * reverses this, looking up each line's code by its option text and joining the lines with
 * DELIMETER. A static table, built on first use, maps each code to translated option text, and any
 * unknown code or text falls back to the first entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JaltaNex;
using JaltaNex.Action;
using ActionLib.Controls;

namespace ActionLib.Paramaters
{
    public class IParamHeaderSetter : ParamaterBase
    {
        /// <summary>
        /// Copied into the displayer's ROW_COUNT on each setData call.
        /// </summary>
        public int HEADER_LINE_COUNT = 16;
        public const string DELIMETER = "~~~~";
        private ActionLib.Controls.HeaderDisplayer headerDisplayer = null;

        public IParamHeaderSetter()
        {
            headerDisplayer = new ActionLib.Controls.HeaderDisplayer();
        }

        public override System.Windows.Controls.Control getControl()
        {
            return headerDisplayer;
        }

        public override string getValue()
        {
            string s = "";
            // Two lines, "A" with the normal option and "B" with double height, produce
            // "00A~~~~10B".
            for (int i = 0; i < headerDisplayer.CurrentList.Count; i++)
            {
                s += optionText2Code(headerDisplayer.CurrentList[i].SelectedOptionText).code;
                s += headerDisplayer.CurrentList[i].Line;
                // The delimiter goes only between lines, never after the last one.
                if (i != headerDisplayer.CurrentList.Count - 1)
                    s += DELIMETER;
            }
            return s;
        }

        protected override void focus()
        {
            return;
        }

        public override void setValue(string value)
        {
            throw new NotSupportedException();
        }
        
        public void setData(List<string> list)
        {
            // "10Welcome" becomes option "10" with text "Welcome"; a string of two characters or
            // fewer, such as "10", becomes option "00" with empty text.
            List<HeaderData> data = list.Select(o => new HeaderData()
            {
                option = o.Length > 2 ? Code2OptionText(o.Substring(0, 2)) : Code2OptionText("00"),
                text = o.Length > 2 ? o.Substring(2, o.Length - 2) : ""
            }).ToList();

            headerDisplayer.setData(data);
            // ROW_COUNT is assigned after the data has been passed in.
            headerDisplayer.ROW_COUNT = HEADER_LINE_COUNT;
        }

        /// <summary>
        /// Built once and shared by all instances, so the option texts keep the translation that
        /// was current at first access.
        /// </summary>
        private static List<OptionCodePair> _options = null;
        public static List<OptionCodePair> Options
        {
            get
            {
                if (_options == null)
                {
                    _options = new List<OptionCodePair>();
                    _options.Add(new OptionCodePair("00",StringGenerator.translateString(StringContainer.PRINT_OPTION_NORMAL)));
                    _options.Add(new OptionCodePair("10", StringGenerator.translateString(StringContainer.PRINT_OPTION_DOUBLEHEIGHT)));
                    _options.Add(new OptionCodePair("20",StringGenerator.translateString(StringContainer.PRINT_OPTION_DOUBLEWIDE)));
                    _options.Add(new OptionCodePair("01", StringGenerator.translateString(StringContainer.PRINT_OPTION_COMPRESSED)));
                    _options.Add(new OptionCodePair("08", StringGenerator.translateString(StringContainer.PRINT_OPTION_EMPHISIZED)));
                }
                return _options;
            }
        }
        public static OptionCodePair Code2OptionText(string code)
        {
            foreach (OptionCodePair pair in Options)
	        {
                // Codes are matched with an ordinal string comparison; a code not in the table
                // maps to the "00" entry.
                if (string.Compare(code, pair.code) == 0)
                    return pair;
            }
            return Options[0];
	    }
        public static OptionCodePair optionText2Code(string optiontext)
        {
            foreach (OptionCodePair pair in Options)
            {
                // Option text that matches no entry encodes as "00".
                if (string.Compare(optiontext, pair.text) == 0)
                    return pair;
            }
            return Options[0];
        }
    }
    /// <summary>
    /// Pairs a two-character print-option code with its display text.
    /// </summary>
    public struct OptionCodePair
    {
        public string code;
        public string text;
        public OptionCodePair(string code, string text)
        {
            this.code = code;
            this.text = text;
        }
    }
    /// <summary>
    /// One header line for the displayer: its print option and its text.
    /// </summary>
    public struct HeaderData
    {
        public OptionCodePair option;
        public string text;

        public HeaderData(OptionCodePair option, string text)
        {
            this.option = option;
            this.text = text;
        }
    }
}
