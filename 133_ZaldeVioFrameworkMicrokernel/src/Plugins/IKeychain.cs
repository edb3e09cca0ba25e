/*
 * Answers whether an assembly descriptor is authorized.
 */
namespace ZaldeVio.Framework.Microkernel.Plugins
{
    public interface IKeychain
    {
        bool IsAuthorized(AssemblyDescriptor assemblyDescriptor);
    }
}
