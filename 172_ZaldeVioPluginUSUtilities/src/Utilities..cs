/*
 * Receives utility commands, logs them, and for a "publish" command turns a pipe-separated string
 * into a message on the message hub. UtilityMessenger checks the command topic and passes the
 * command's message to PublishTopic, which splits it and sends a WSMessageData. The logger and
 * message hub come from MEF composition through the Import attributes, so both must be composed
 * before any method here runs.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.USUtilities;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using System;

namespace ZaldeVio.Plugin.USUtilities
{
    /// <summary>
    /// Plugin to enable utilities.
    /// </summary>
    public class UtilityPlugin : UtilityBase
    {
        [Import]
        private ILogger _logger ;

        [Import]
        private IMessageHub _messageHub { get; set; }

        public override void OnStart()
        {
            //  If this method is called the plugin has been started
            _logger.WriteDebug("The USUtilities plugin has started");
            base.OnStart();
        }

        public override void OnStop()
        {
            _logger.WriteDebug("The USUtilities plugin has stoped");
            base.OnStop();
        }


        /// <summary>
        /// The reply is "Success" whenever nothing throws, including for topics other than
        /// "publish" and for malformed messages, which PublishTopic only logs. A null Topic or
        /// Message throws on ToString and yields "Failed".
        /// </summary>
        public override UtilityData UtilityMessenger(UtilityData commandInstruction)
        {
            _logger.WriteDebug("JQD DEBUG UtilityMessenger top");
            try
            {
                _logger.WriteDebug("[USCOE Utilities UtilityMessenger] topic = " + commandInstruction.Topic.ToString());
                _logger.WriteDebug("[USCOE Utilities UtilityMessenger] message = " + commandInstruction.Message.ToString());

                // The match ignores case, so both "Publish" and "PUBLISH" reach PublishTopic.
                if (commandInstruction.Topic.ToLower() == "publish")
                {
                   PublishTopic(commandInstruction.Message);
                }

            }
            catch (Exception ex)
            {
                _logger.WriteDebug("[UtilityMessenger] " + ex.Message);
                return new UtilityData() {Topic = "Publish", Message = "Failed" };
            }
            return new UtilityData() { Topic = "Publish", Message = "Success" };
        }


        /// <summary>
        /// Gets topic and message. Then publishes topic and message
        /// </summary>
        /// <param name="receivedData"></param>
        public void PublishTopic(string receivedData)
        {
            string[] splitData = receivedData.Split('|');
            // The data must contain exactly one '|'. "alerts|hello" publishes "hello" on topic
            // "alerts", while "a|b|c" or a string with no '|' is only logged.
            if (splitData.Length == 2)
            {
                
                WSMessageData publishMessage = new WSMessageData(splitData[0]);
                publishMessage.Message = splitData[1];
                _messageHub.PublishAsync(publishMessage);
                _logger.WriteDebug("Topic: " + splitData[0] + "  Message: " + splitData[1] + "  sent to message hub");
            }
            else
            {
                _logger.WriteDebug("[USUtilities:PublishTopic] bad data:" + receivedData);
            }

        }

    }

    /// <summary>
    /// The topic is passed to the MessageBase constructor, and Message carries the text payload.
    /// </summary>
    public class WSMessageData : MessageBase
    {
        public WSMessageData(string topic) : base(topic)
        {
        }

        public string Message { get; set; }
    }
}
