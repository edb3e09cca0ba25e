/*
 * Publishes a plugin's events as JSON messages that carry the plugin's instance name, short name,
 * node and logical name. PublishEvent only queues the work. EnqueueTask chains each publish onto
 * the previous task, so messages go out one at a time in call order without blocking the caller.
 */
using System;
using System.Threading.Tasks;
using ZaldeVio.Framework.EventPublishing;
using ZaldeVio.Framework.Microkernel.Plugins;
using ZaldeVio.Framework.Microkernel.PubSub;
using Newtonsoft.Json;

namespace ZaldeVio.Framework.Microkernel.EventPublishing
{
    [Serializable]
    public class PluginEventPublisher : IEventPublisher
    {
        /// <summary>
        /// This field is not serialized, so a deserialized copy starts a new chain from a completed
        /// task.
        /// </summary>
        [NonSerialized]
        private Task<int> _lastPublishTask;
        private readonly object _lastPublishTaskMutex = new object();

        private readonly IMessageHubService _messageHubService;
        private readonly PluginContext _pluginContext;
        private readonly PluginDescriptor _descriptor;

        public PluginEventPublisher(IMessageHubService messageHubService, PluginContext pluginContext, PluginDescriptor descriptor)
        {
            _messageHubService = messageHubService;
            _pluginContext = pluginContext;
            _descriptor = descriptor;
        }

        public void PublishEvent(EventContent eventContent)
        {
            EnqueueTask(() => InternalPublishEvent(eventContent));
        }

        private int InternalPublishEvent(EventContent eventContent)
        {
            var zaldeVioEvent = JsonConvert.SerializeObject(new ZaldeVioEventMessage
            {
                InstanceName = _pluginContext.InstanceName,
                PluginName = _descriptor.ShortName,
                Node = _pluginContext.NodeName,
                LogicalName = _pluginContext.ServiceLogicalName,
                EventContent = eventContent,
            }, MessageHubJsonSerializerSettings.Instance);

            return _messageHubService.Publish(zaldeVioEvent);
        }


        private void EnqueueTask(Func<int> func)
        {
            lock (_lastPublishTaskMutex)
            {
                // With default options, ContinueWith runs even if the previous publish faulted, so
                // one failure does not stop later events. The lock keeps two callers from chaining
                // onto the same task.
                _lastPublishTask = (_lastPublishTask ?? TaskEx.FromResult(0)).ContinueWith(t => func());
            }
        }
    }
}
