namespace ZaldeVio.Contracts.PosContracts.Np6Integrator
{
    /// <summary>
    /// Interface to allow you to build a configuration section.
    /// </summary>
    public interface ICommitableConfigurationSectionBuilder : IConfigurationSectionBuilder
    {
        /// <summary>
        /// Commit all action to the section builder.
        /// </summary>
        void Commit();
    }
}
