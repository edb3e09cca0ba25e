/*
 * InitializeIfNeeded reports its outcome as a bool; implementations decide when work is needed.
 */
namespace ZaldeVio.Plugin.Np6Integrator.Messaging
{
    public interface IMessagingInitializer
    {
        #region Methods

        bool InitializeIfNeeded();

        #endregion
    }
}
