using System;
using System.ComponentModel.Composition.Hosting;
using ZaldeVio.Framework.InternalServices.Topology;

namespace ZaldeVio.Framework.Microkernel
{
    /// <summary>
    /// Microkernel instance
    /// </summary>
    public interface IMicrokernelInstance
    {
        /// <summary>
        /// The resolved instance after microkernel is started
        /// </summary>
        ResolvedInstance ResolvedInstance { get; }

        /// <summary>
        /// The composition container singleton created when the microkernel is started
        /// </summary>
        CompositionContainer CompositionContainer { get; }

        /// <summary>
        /// Occurs when Microkernel is started.
        /// </summary>
        event Action Started;
    }
}
