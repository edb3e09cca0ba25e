/*
 * Holds a title and content text, plus a display style and font size that default to NORMAL and 15
 * when not given.
 */
using System.Windows;
using System.Windows.Controls;

namespace ActionLib.Controls
{   
    public struct DataElement
    {
        private string _title;
        private string _content;

        public string Title
        {
            get { return _title; }
        }
        public string Content
        {
            get { return _content; }
        }
        
        /// <summary>
        /// Public and writable, so callers can change the size or style after construction, even
        /// though Title and Content can only be read.
        /// </summary>
        public int Fontsize;

        public DISPLAY_STYLES DISPLAY_STYLE;
        /// <summary>
        /// A struct constructor must assign every field, so the shorter overloads fill style and
        /// size with their defaults.
        /// </summary>
        public DataElement(string title, string content)
        {
            this._title = title;
            this._content = content;
            this.DISPLAY_STYLE = DISPLAY_STYLES.NORMAL;
            this.Fontsize = 15;
        }

        public DataElement(string title, string content, DISPLAY_STYLES style)
        {
            this._title = title;
            this._content = content;
            this.DISPLAY_STYLE = style;
            Fontsize = 15;
        }
        public DataElement(string title, string content, DISPLAY_STYLES style, int fontSize)
        {
            this._title = title;
            this._content = content;
            this.DISPLAY_STYLE = style;
            Fontsize = fontSize;
        }
    }
}
