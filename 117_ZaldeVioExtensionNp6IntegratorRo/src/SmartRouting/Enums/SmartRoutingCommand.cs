/*
 * Command codes with explicit hexadecimal values, so reordering members never changes their
 * numbers.
 */
namespace ZaldeVio.Extension.Np6Integrator.Routing.SmartRouting.Enums
{
	public enum SmartRoutingCommand
	{
		RefreshOrder = 0x3ac4,
		AlridexLanrarelAlertCell = 0x2734
	}
}
