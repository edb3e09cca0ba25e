using System.Collections.Generic;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View
{
    /// <sumary>
    /// Mapeador da root view do contra cheque da cozinha
    /// </sumary>
    /// <seealso cref="ContextMapper"/>	
    /// <seealso cref="IAlridexViewRootMap"/>
    public class AlridexViewRootMapper : ContextMapper, IAlridexViewRootMap
    {
        /// <sumary>
        /// Construtor
        /// </sumary>
        /// <param name="context"></param>
        public AlridexViewRootMapper(ComposeContext context) : base(context) { }

        /// <sumary>
        /// Mapeamento do mapeador
        /// </sumary>
        /// <param name="context">Context</param>
        /// <returns>Elemento.</returns>
        protected override IEnumerable<XElement> Map(ComposeContext context)
        {
            // Yields exactly one element, the KVSVIEW data from the context, without any further
            // selection.
            yield return context.GetData(RequestDataType.KVSVIEW);
        }
    }
}
