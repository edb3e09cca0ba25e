/*
 * Lists the three BYB modes: sale, grill and pre-build.
 */
namespace SYROTO.NewPOS.Entities.BYB
{
    public enum BYBMode
    {
        SALE,
        GRILL,
        PRE_BUILD
    }
}
