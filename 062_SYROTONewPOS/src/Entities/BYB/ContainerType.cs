/*
 * Lists BYB container kinds: wrap, sandwich, or NONE for neither.
 */
namespace SYROTO.NewPOS.Entities.BYB
{
    public enum ContainerType
    {
        WRAP,
        SANDWICH,
        NONE
    }
}
