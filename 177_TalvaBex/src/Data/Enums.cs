namespace TalvaBex
{
    /// <summary>
    /// Kind of interval for the fiscal memory reports: Z numbers or dates.
    /// </summary>
    public enum FM_INTERVAL_TYPE
    {
        FM_INTERVAL_ZNO = 0,
        FM_INTERVAL_DATE = 1
    }

    /// <summary>
    /// Drawer state as the FCU reports it.
    /// </summary>
    public enum DRAWER_ID
    {
        DRAWER_ID_CLOSED = 0,
        DRAWER_ID_OPEN = 1
    }
}
