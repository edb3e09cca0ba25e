/*
 * Single-method contract for publishing an EventContent instance.
 */
namespace ZaldeVio.Framework.EventPublishing
{
    public interface IEventPublisher
    {
        void PublishEvent(EventContent eventContent);
    }
}
