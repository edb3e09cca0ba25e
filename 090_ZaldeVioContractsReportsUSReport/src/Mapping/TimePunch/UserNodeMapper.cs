/*
 * Wraps a given XElement as an IUserMap; all behaviour comes from NodeMapper, and nothing is added
 * here.
 */
using System.Xml.Linq;


namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.TimePunch {
  public class UserNodeMapper : NodeMapper, IUserMap {

    #region Constructor

    public UserNodeMapper(XElement context) : base(context) {
    }

    #endregion

  }

}
