namespace GALDANEXActions
{
    /// <summary>
    /// Result of a driver call, as the technician actions compare it.
    /// </summary>
    public enum ERROR
    {
        ERROR_SUCCESS = 0
    }
}
