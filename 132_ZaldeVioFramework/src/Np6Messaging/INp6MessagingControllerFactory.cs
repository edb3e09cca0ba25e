/*
 * Single factory method returning an INp6MessagingController.
 */
namespace ZaldeVio.Framework.Np6Messaging
{
    public interface INp6MessagingControllerFactory
    {
        INp6MessagingController CreateNew();
    }
}
