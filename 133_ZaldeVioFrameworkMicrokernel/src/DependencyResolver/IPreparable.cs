namespace ZaldeVio.Framework.Microkernel.DependencyResolver
{
    /// <summary>
    /// Implemented by components that need a preparation step.
    /// </summary>
    public interface IPreparable
    {
        /// <summary>
        /// Prepares this instance.
        /// </summary>
        void Prepare();
    }
}
