namespace ZaldeVio.Framework.Microkernel
{
    /// <summary>
    /// Defines a Microkernel extension.
    /// </summary>
    public interface IMicrokernelExtension
    {
        /// <summary>
        /// Called when Microkernel is starting.
        /// </summary>
        void OnMicrokernelStarting();

        /// <summary>
        /// Called when Microkernel is stopping.
        /// </summary>
        void OnMicrokernelStopping();
    }
}
