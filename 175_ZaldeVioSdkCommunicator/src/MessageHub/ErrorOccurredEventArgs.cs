/*
 * Carries a failure and the name of the step that raised it.
 */
using System;

namespace ZaldeVio.Sdk.Communicator.MessageHub
{
    public class ErrorOccurredEventArgs: EventArgs
    {
        public Exception Exception { get; set; }

        public string Action { get; set; }
    }
}
