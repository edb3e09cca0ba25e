/*
 * Enumerates two deployment modes; Distributed is the default zero value.
 */
namespace ZaldeVio.Plugin.Np6Integrator
{
    public enum DeploymentMode
    {
        Distributed,
        ServerCentric
    }
}
