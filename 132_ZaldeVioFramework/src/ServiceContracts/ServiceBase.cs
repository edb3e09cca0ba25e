/*
 * Base for services that describes its own operations. On the first call to
 * GetZaldeVioServiceMetadata it reflects over the service's main contract interface. It collects
 * every method marked with OperationContract and turns each one into name, URI template, HTTP verb
 * and request-wrapping metadata taken from WebGet or WebInvoke attributes. The result is built
 * once per instance and reused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Web;

using JetBrains.Annotations;

namespace ZaldeVio.Framework.ServiceContracts
{
    public abstract class ServiceBase : PluginBase, IService
    {
        private const string HttpGetMethod = "GET";
        private const string HttpPostMethod = "POST";
        private readonly Lazy<ZaldeVioServiceMetadata> _lazyZaldeVioServiceMetadata;

        protected ServiceBase()
        {
            // Lazy defers the reflection until metadata is first requested and, in its default
            // thread-safe mode, runs the factory only once even when several threads ask at the
            // same time.
            _lazyZaldeVioServiceMetadata = new Lazy<ZaldeVioServiceMetadata>(
                () =>
                {
                    // Sorting puts IService itself last (key 1), so a contract interface derived
                    // from it is chosen first. If only IService is implemented, IService is used.
                    // Because ServiceBase implements IService, First() always finds a candidate.
                    Type mainServiceContractInterface =
                        GetType()
                            .GetInterfaces()
                            .Where(y => typeof (IService).IsAssignableFrom(y))
                            .OrderBy(y => y == typeof (IService) ? 1 : 0)
                            .First();
                    // GetInterfaces on an interface returns every interface it extends, so
                    // operations declared on parent contracts are included too.
                    IEnumerable<MethodInfo> methods =
                        mainServiceContractInterface
                            .GetInterfaces()
                            .SelectMany(parent => parent.GetMethods());

                    // Only methods carrying OperationContract, looked up with inheritance, become
                    // operations; other interface methods are ignored.
                    var enumerable =
                        mainServiceContractInterface
                            .GetMethods()
                            .Concat(methods)
                            .Where(
                                method =>
                                method.IsDefined(typeof (OperationContractAttribute), true));

                    return new ZaldeVioServiceMetadata
                           {
                               Operations =
                                   enumerable
                                   .Select(CreateZaldeVioOperationMetadata)
                                   .ToList()
                           };
                }
            );
        }

        public virtual bool Ping()
        {
            return true;
        }

        public ZaldeVioServiceMetadata GetZaldeVioServiceMetadata()
        {
            return _lazyZaldeVioServiceMetadata.Value;
        }

        [NotNull]
        private static ZaldeVioOperationMetadata CreateZaldeVioOperationMetadata([NotNull] MethodInfo method)
        {
            var customAttributes = method.GetCustomAttributes(true);
            var webGetAttribute = customAttributes.OfType<WebGetAttribute>().FirstOrDefault();
            var webInvokeAttribute = customAttributes.OfType<WebInvokeAttribute>().FirstOrDefault();

            string uriTemplate = webGetAttribute != null ? webGetAttribute.UriTemplate : webInvokeAttribute?.UriTemplate;
            // A WebGet attribute forces GET. Without any attribute the verb is POST, and a
            // WebInvoke with no Method also gives POST. The template comes from whichever
            // attribute is present, and is null when neither is.
            string httpVerb = webGetAttribute != null
                                  ? HttpGetMethod
                                  : webInvokeAttribute == null
                                        ? HttpPostMethod
                                        : webInvokeAttribute.Method ?? HttpPostMethod;
            // More than one parameter counts as wrapped even without WebInvoke. For example, a
            // method with two parameters and no attributes gives POST, a null template and
            // WrappedRequest true.
            bool wrappedRequest = HasWrappedBodyStyle(webInvokeAttribute) || method.GetParameters().Length > 1;

            return new ZaldeVioOperationMetadata
                   {
                       Name = method.Name,
                       UriTemplate = uriTemplate,
                       HttpVerb = httpVerb,
                       WrappedRequest = wrappedRequest
                   };
        }

        private static bool HasWrappedBodyStyle(WebInvokeAttribute webInvokeAttribute)
        {
            if (webInvokeAttribute == null)
            {
                return false;
            }

            // Wrapped and WrappedRequest both wrap the request body; Bare and WrappedResponse do
            // not.
            return webInvokeAttribute.BodyStyle == WebMessageBodyStyle.Wrapped
                || webInvokeAttribute.BodyStyle == WebMessageBodyStyle.WrappedRequest;
        }
    }
}
