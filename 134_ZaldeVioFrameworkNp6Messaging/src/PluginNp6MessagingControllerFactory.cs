/*
 * Creates messaging controllers, each a PluginMessagingController wrapping a new
 * Np6MessagingController built with the factory's logger and trace, and records every controller
 * it returns. Dispose logs the count, disposes each recorded controller and empties the list. It
 * does this under the same lock that CreateNew takes, so creation and disposal do not interleave.
 */
using System;
using System.Collections.Generic;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Tracing;

namespace ZaldeVio.Framework.Np6Messaging
{
    public class PluginNp6MessagingControllerFactory : MarshalByRefObject, INp6MessagingControllerFactory
    {
        private readonly ITrace _trace;
        private readonly ILogger _logger;
        private readonly List<PluginMessagingController> _createdControllers = new List<PluginMessagingController>();

        public PluginNp6MessagingControllerFactory(ITrace trace, ILogger logger)
        {
            _trace = trace;
            _logger = logger;
        }

        public override object InitializeLifetimeService()
        {
            return null; // make this instance live forever
        }

        public INp6MessagingController CreateNew()
        {
            var createdController = new PluginMessagingController(new Np6MessagingController(_logger, _trace));
            lock (_createdControllers)
                _createdControllers.Add(createdController);
            return createdController;
        }

        public void Dispose()
        {
            lock (_createdControllers)
            {
                _logger.WriteDebug(String.Format("Disposing {0} messaging controller(s).", _createdControllers.Count));
                // If one controller throws while disposing, the loop stops there, and the later
                // controllers and the list are left as they are.
                _createdControllers.ForEach(c => c.Dispose());
                _createdControllers.Clear();
            }
        }
    }
}
