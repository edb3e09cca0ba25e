namespace PrineVel
{
    /// <summary>
    /// Event log IDs that LogMgr_Custom puts in log4net's EventID property.
    /// </summary>
    public enum iCustomEventLogID_Ex
    {
        DontCare_UseDefault = 0
    }
}
