namespace ZaldeVio.Extension.Multichannel.Vallero
{
    #region Using Directive
    using Framework.Logging;
    #endregion

    /// <summary>
    /// Class used to ease the help access to a Logger instance that can be changed at any moment.
    /// </summary>
    public class LoggerHelper
    {
        public static ILogger Log { get; set; }
    }
}
