/*
 * Names two screen kinds; unlike the neighbouring enums it has no data contract attributes.
 */
namespace ZaldeVio.Contracts.Pos.Common.Enumerations
{
    public enum ScreenType
    {
        OutageScreen,
        ActivationScreen
    }
}
