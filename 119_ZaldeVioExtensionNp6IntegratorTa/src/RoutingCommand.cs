/*
 * Command codes the routing extension sends to production queues, cast to short on send.
 */
namespace ZaldeVio.Extension.Np6Integrator.TableLocatorRouting
{
    public enum RoutingCommand
    {
        RefreshOrder = 15044
    }
}
