using System;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Filters
{
    /// <sumary>
    /// Métodos de extensão para a classe FirstNodeFilter.
    /// </sumary>
    public static class FirstNodeFilterExtension
    {
        /// <sumary>
        /// Filta o primeiro nó
        /// </sumary>
        /// <param name="mapper">Mapper</param>
        /// <returns>Um T</returns>
        public static T GetFirst<T>(this T mapper)
            where T : IMapper
        {
            // The map interfaces add nothing to IMapper, so a proxy of the caller's T that answers
            // from the filter stands in for the mapper.
            return (T)new FirstNodeProxy(typeof(T), new FirstNodeFilter<T>(mapper)).GetTransparentProxy();
        }

        private sealed class FirstNodeProxy : RealProxy
        {
            private readonly IMapper _filter;

            public FirstNodeProxy(Type type, IMapper filter) : base(type)
            {
                _filter = filter;
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                return new ReturnMessage(call.MethodBase.Invoke(_filter, call.Args), null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
