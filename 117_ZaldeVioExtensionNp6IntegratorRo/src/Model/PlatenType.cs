/*
 * Platen kinds; Traditional is 0, so it is the default of any unset field.
 */
namespace ZaldeVio.Extension.Np6Integrator.Routing.Model
{
    public enum PlatenType
    {
        Traditional = 0,
        Clamshell = 1,
        Misconfigured = 2
    }
}
