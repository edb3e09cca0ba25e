/*
 * Holds public int and string fields with no behavior or validation; callers fill and read them
 * directly, and any field left unset stays 0 or null.
 */
namespace dorlaVia
{
    public class TransactionStatus
    {
        public int nState;
        public int nType;
        public int nAttribute;
        public int nFlag;
        public int nDocNo;
        public int nTotal;
        public int nVatTotal;
        public int nBalance;
        public int nZNo;
        public int nEjNo;
        public int nSect1RecCount;
        public int nSect2RecCount;

        public int nFiscalMode;
        public int nCustDispFlag;

        public string strSerialNo;

        public string strIpV4;
        public string strIpV6;

        public int FPType;
    }
}
