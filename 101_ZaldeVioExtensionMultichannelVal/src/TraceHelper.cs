namespace ZaldeVio.Extension.Multichannel.Vallero
{
    using Framework.Tracing;

    /// <summary>
    /// Gives the message inspectors the trace that the provider was given last (set through ValleroChannelProvider.Trace).
    /// </summary>
    public class TraceHelper
    {
        public static ITrace Trace { get; set; }
    }
}
