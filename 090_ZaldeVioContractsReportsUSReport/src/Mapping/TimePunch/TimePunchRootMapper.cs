/*
 * Starts the time-punch chain from the TIMEPUNCH request document held by the context; if that
 * document was not supplied, the one yielded item is null.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.TimePunch
{
    public class TimePunchRootMapper : ContextMapper, ITimePunchRootMap
    {
        #region Constructors

        public TimePunchRootMapper(ComposeContext context) : base(context)
        {
        }
        #endregion

        #region Methods

        protected override IEnumerable<XElement> Map(ComposeContext context)
        {
            yield return context.GetData(RequestDataType.TIMEPUNCH);
        }
        #endregion
    }
}
