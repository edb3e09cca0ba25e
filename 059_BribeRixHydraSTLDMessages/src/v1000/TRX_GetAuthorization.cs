/*
 * Settable record for an authorization with an integer manager id and security level, a string
 * expiration date and a logged-in flag; numeric fields start at 0 and isLogged starts false.
 */
namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TRX_GetAuthorization : ITRX_GetAuthorization
    {
        public int managerId { get; set; }
        public string managerName { get; set; }
        public int securiryLevel { get; set; }
        public string expirationDate { get; set; }
        public string password { get; set; }
        public bool isLogged { get; set; }
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
