/*
 * Four read-only strings: instance name, node name, service logical name and alias.
 */
namespace ZaldeVio.Framework
{
    public interface IPluginContext
    {
        string InstanceName { get; }

        string NodeName { get; }

        string ServiceLogicalName { get; }

        string Alias { get; }
    }
}
