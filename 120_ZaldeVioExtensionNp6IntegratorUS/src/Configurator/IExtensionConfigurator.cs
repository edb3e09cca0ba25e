namespace ZaldeVio.Extension.Np6Integrator.USReports.Operations.Configurator
{
	using ZaldeVio.Contracts.PosContracts.Np6Integrator;
	
	/// <summary>
	/// Builds the reports configuration for the given node identifiers.
	/// </summary>
	public interface IExtensionConfigurator
	{
		/// <summary>
		/// Configures the REports extension.
		/// </summary>
		/// <param name="integrator">The integrator.</param>
		/// <param name="services">The services.</param>
		void ConfigureReportsExtension(INp6IntegratorPlugin integrator, System.Collections.Generic.List<string> services);
	}
}
