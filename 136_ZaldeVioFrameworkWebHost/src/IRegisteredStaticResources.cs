/*
 * Gives the assemblies whose embedded resources are searched for static files.
 */
using System.Collections.Generic;
using System.Reflection;

namespace ZaldeVio.Framework.WebHost
{
    public interface IRegisteredStaticResources
    {
        IEnumerable<Assembly> Assemblies { get; }
    }
}
