namespace ZaldeVio.Contracts.PosContracts.Np6Integrator
{
	/// <summary>Base class for extension services on NP6 Integrator.</summary>
	/// <example>An extension on NP6 Integrator can be executed on integrator start, shutdown and reload.</example>
	public abstract class Np6IntegratorExtensionBase : INp6IntegratorExtension
	{
		/// <summary>Callback to be executed on NP6 Integrator start.</summary>
		/// <param name="instance">The NP6 Integrator plugin instance.</param>
		public abstract void OnStarting(INp6IntegratorPlugin instance);

		/// <summary>Callback to be executed on NP6 Integrator shutdown.</summary>
		/// <param name="instance">The NP6 Integrator plugin instance.</param>
		public abstract void OnStopping(INp6IntegratorPlugin instance);

        /// <summary>Callback to be executed on NP6 Integrator reload.</summary>
        /// <param name="instance">The NP6 Integrator plugin instance.</param>
        public virtual void OnReloading(INp6IntegratorPlugin instance)
        {
        }
	}
}
