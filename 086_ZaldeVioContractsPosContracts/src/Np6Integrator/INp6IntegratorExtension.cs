using System;

namespace ZaldeVio.Contracts.PosContracts.Np6Integrator
{
    /// <summary>
    /// ZaldeVio Integrator Base Class interface.
    /// </summary>
    public interface INp6IntegratorExtension
    {
        /// <summary>
        /// Action performed when ZaldeVio Integrator base class is starting.
        /// </summary>
        /// <param name="instance">Instance of ZaldeVio Integrator base class.</param>
        void OnStarting(INp6IntegratorPlugin instance);

        /// <summary>
        /// Action performed when ZaldeVio Integrator base class is stopping.
        /// </summary>
        /// <param name="instance">Instance of ZaldeVio Integrator base class.</param>
        void OnStopping(INp6IntegratorPlugin instance);

        /// <summary>
        /// Action performed when ZaldeVio Integrator base class is reloading.
        /// </summary>
        /// <param name="instance">Instance of ZaldeVio Integrator base class.</param>
        void OnReloading(INp6IntegratorPlugin instance);
    }
}
