/*
 * Wraps Web API's controller activator so that each controller it creates has its MEF [Import]
 * properties filled from the plugins container before it handles the request.
 */
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Net.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Dispatcher;

namespace ZaldeVio.Framework.WebHost
{
    internal class WebHostControllerActivator : IHttpControllerActivator
    {
        private readonly IHttpControllerActivator _activator;
        private readonly ICompositionService _container;

        public WebHostControllerActivator(IHttpControllerActivator activator, ICompositionService container)
        {
            _activator = activator;
            _container = container;
        }

        public IHttpController Create(HttpRequestMessage request, HttpControllerDescriptor controllerDescriptor, System.Type controllerType)
        {
            // Construction is delegated to the wrapped activator; imports are then satisfied on
            // each new instance.
            var instance = _activator.Create(request, controllerDescriptor, controllerType);
            AttributedModelServices.SatisfyImportsOnce(_container, instance);
            return instance;
        }
    }
}
