/*
 * Contract exposing the current node's name for log messages.
 */
namespace ZaldeVio.Plugin.Workflows.Helper
{
    public interface IPluginNodeHelper
    {
        string Name { get;}
    }
}
