namespace ActionLib.Controls
{
    /// <summary>
    /// Picks the background colour of a DataListElement.
    /// </summary>
    public enum DISPLAY_STYLES
    {
        NORMAL,
        ERROR,
        WARNING,
        LOW_IMPORTANCE,
        // Names the actions of 179 and 185 use: the result styles share the colours above, and
        // DEFAULT and HEADER keep the element's own background.
        DEFAULT,
        HEADER,
        OK = NORMAL,
        Error = ERROR,
        NEGATIVE_RESULT = ERROR,
        STYLE_VALUE = NORMAL,
        STYLE_VALUE_HIGHLIGHT = WARNING,
        STYLE_VALUE_IMPORTANT = ERROR
    }
    
    
}
