/*
 * Three integer behaviour settings held as ints rather than enums, so their valid values are not
 * enforced here.
 */
namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IPOSConfig
    {
        int overringBehaviour
        {
            get;
            set;
        }
        int refundBehaviour
        {
            get;
            set;
        }
        int countTCsFullDiscEM
        {
            get;
            set;
        }
    }
}
