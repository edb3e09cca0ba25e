/*
 * Pub/sub message that carries a snapshot of an instance's plugins and processes under the
 * instance's name, always published on the same fixed topic.
 */
using System;
using System.Collections.Generic;
using ZaldeVio.Contracts.SystemMonitor.Model.Domain;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.SystemMonitor.Messages
{
    [Serializable]
    public class InstanceStatusMessage : MessageBase
    {
        #region Constructors

        /// <summary>
        /// DefaultTopic is a constant, so it can be passed to the base constructor before any
        /// instance field exists.
        /// </summary>
        public InstanceStatusMessage() : base(DefaultTopic)
        {
        }

        #endregion

        #region Public properties

        public const string DefaultTopic = "InstanceStatus";
        public IEnumerable<PluginInformation> Plugins { get; set; }
        public IEnumerable<ProcessInformation> Processes { get; set; }
        public string InstanceName { get; set; }
        #endregion
    }
}
