/*
 * Contract for checking an extension type's full name before loading.
 */
namespace ZaldeVio.Plugin.Workflows.Validator
{
    public interface IExtensionValidator
    {
        bool IsValidNamespace(string extensionNamespace);
    }
}
