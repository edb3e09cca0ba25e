using System.Collections.Generic;
using System.Threading;

namespace BribeRix.Hydra.NewPOS6Publisher
{
    /// <summary>
    /// Queue of messages received by the listeners
    /// </summary>
    public class NewPOS6MessageQueue : Queue<NewPOS6Message>
    {
        /// <summary>
        /// The semaphore that protects the message queue. It is released
        /// when a <see cref="NewPOS6Message"/> has been added to the queue.
        /// </summary>
        public readonly Semaphore Signal = new Semaphore(0, int.MaxValue);
    }
}
