/*
 * Captures a manager authorization made during a sale: action, manager id and name, security
 * level, expiration date, password and a logged-in flag. All values come from a
 * TRX_GetAuthorization child, not one named after this class, so a child named
 * TRX_GetAuthorizationInSale leaves every field at its default.
 */
using System.Xml.Linq;
using System.Xml.XPath;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TRX_GetAuthorizationInSale: ITRX_GetAuthorizationInSale, ISaleEvent
    {
        public TRX_GetAuthorizationInSale(int eventIndex, XElement eventXml)
        {
            this.action = (string)eventXml.XPathSelectElement("./TRX_GetAuthorization/Action");
            this.managerID = (string)eventXml.XPathSelectElement("./TRX_GetAuthorization/ManagerID");
            this.managerName = (string)eventXml.XPathSelectElement("./TRX_GetAuthorization/ManagerName");
            // SecurityLevel defaults to 0 and IsLogged to false when absent; ExpirationDate is
            // kept as text, so no date parsing or format check happens here.
            this.securityLevel = eventXml.XPathSelectElement("./TRX_GetAuthorization/SecurityLevel") != null ? (int)eventXml.XPathSelectElement("./TRX_GetAuthorization/SecurityLevel") : 0;
            this.expirationDate = (string)eventXml.XPathSelectElement("./TRX_GetAuthorization/ExpirationDate");
            this.password = (string)eventXml.XPathSelectElement("./TRX_GetAuthorization/Password");
            this.isLogged = eventXml.XPathSelectElement("./TRX_GetAuthorization/IsLogged") != null ? (bool)eventXml.XPathSelectElement("./TRX_GetAuthorization/IsLogged") : false;


            this.index = eventIndex;
            this.time = (string)eventXml.Attribute("Time");
        }

        public string action { get; set; }
        public string managerID { get; set; }
        public string managerName { get; set; }
        public int securityLevel { get; set; }
        public string expirationDate { get; set; }
        public string password { get; set; }
        public bool isLogged { get; set; }


        public int index { get; set; }
        public string time { get; set; }
    }
}
