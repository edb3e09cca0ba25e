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
        LOW_IMPORTANCE
    }
    
    
}
