using System;
using System.Dynamic;
using System.Threading;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.ALRIDEX.Messages
{
    /// <summary>
    /// Broadcast when a ALRIDEX model changes. ResponseId and the last server time are static, so they
    /// are shared by every instance in the process.
    /// </summary>
    public class AlridexModelChangedMessage : MessageBase
    {
        private static long _responseId;

        private static DateTime _lastServerDateTime = DateTime.MinValue;

        public AlridexModelChangedMessage(string alridexName, string action)
            : base("ALRIDEXModelChanged")
        {
            AlridexName = alridexName;
            Action = action;
            Payload = new ExpandoObject();

            Payload.ResetServerDateTime = false;

            DateTime requestInstanceDate = DateTime.UtcNow;

            // ResetServerDateTime is true on the first message, or when the clock has gone back
            // since the last one. For example, a last time of 10:00:05 followed by a new time of
            // 10:00:03 sets the flag.
            if (_lastServerDateTime > requestInstanceDate || _lastServerDateTime == DateTime.MinValue)
            {
                Payload.ResetServerDateTime = true;
            }

            Payload.ServerDateTime = _lastServerDateTime = requestInstanceDate;

            // Interlocked gives each message a unique, rising id even across threads. The first id
            // is 1.
            ResponseId = Interlocked.Increment(ref _responseId);
        }

        public long ResponseId { get; private set; }

        public string AlridexName { get; set; }

        public string Action { get; set; }

        public dynamic Payload { get; set; }
    }
}
