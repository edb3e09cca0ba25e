/*
 * Unlike the authorization record, manager id and security level here are strings, so no numeric
 * conversion happens; all fields start null.
 */
namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TRX_LogToggleRunnerBox : ITRX_LogToggleRunnerBox
    {
        public string managerId { get; set; }
        public string managerName { get; set; }
        public string securiryLevel { get; set; }
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
