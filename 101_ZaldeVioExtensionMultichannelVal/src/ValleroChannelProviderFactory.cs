namespace ZaldeVio.Extension.Multichannel.Vallero
{
    #region Using Directive
    using System.ComponentModel.Composition;
    using Contracts.PosContracts.Multichannel;
    using Framework.Logging;
    using Framework.Tracing;
    #endregion

    /// <summary>
    /// Exported through MEF so the host can find this factory as an IChannelProviderFactory.
    /// </summary>
    [Export(typeof(IChannelProviderFactory))]
    public class ValleroChannelProviderFactory : IChannelProviderFactory
    {
        #region field

        /// <summary>
        /// Contract name the host uses to choose this factory.
        /// </summary>
        private const string ValleroContractName = "valleRo";
        #endregion

        #region properties
        [Import]
        public ITrace Trace { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        #endregion

        #region Implementation of IChannelProviderFactory

        /// <summary> Returns the name of the contract created by this factory. </summary>
        public string ContractName { get { return ValleroContractName; } }

        /// <summary> Creates a new instance of the valleRo Channel Provider. </summary>
        public IChannelProvider CreateNew()
        {
            // Each call makes a new provider. Setting Trace and Logger here also replaces the
            // shared static helpers.
            return new ValleroChannelProvider { Trace = Trace, Logger = Logger };
        }

        #endregion
    }
}
