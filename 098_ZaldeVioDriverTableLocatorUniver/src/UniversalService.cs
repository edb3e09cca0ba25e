/*
 * A ClientBase proxy for IUniversalService that passes each Tag call straight to its underlying
 * channel.
 */
using System.ServiceModel;

namespace ZaldeVio.Driver.TableLocatorUniversal
{
    public class UniversalService : ClientBase<IUniversalService>, IUniversalService
    {
        public ServiceTagInfo Tag(string id)
        {
            return Channel.Tag(id);
        }
    }
}
