using System.Collections.Generic;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View
{
    /// <sumary>
    /// Mapeador do fiscalInformation
    /// </sumary>    
    /// <seealso cref="ElementMapper"/>	
    public class FiscalInformationMapper : ElementMapper, IFiscalInformationMap
    {
        /// <sumary>
        /// Construtor
        /// </sumary>
        /// <param name="context"></param>
        public FiscalInformationMapper(IMapper context) : base(context) { }

        /// <sumary>
        /// Mapeamento do mapeador
        /// </sumary>
        /// <param name="context">Mapper</param>
        /// <returns>Elemento.</returns>
        protected override IEnumerable<XElement> Map(IMapper context)
        {
            // The element name uses an underscore, "Fiscal_Information", unlike the other element
            // names. Renaming it on either side stops the match.
            return context.GetElements().Elements("Fiscal_Information");
        }
    }

    /// <sumary>
    /// Métodos de extensão para a classe FiscalInformationMapper
    /// </sumary>
    public static class FiscalInformationMapperExtension
    {
        /// <sumary>
        /// Retorna o view root element
        /// </sumary>
        /// <param name="mapper">Mapper</param>
        /// <returns>Um IFiscalInformationMap ou Mapper.</returns>
        public static IFiscalInformationMap FiscalInformation(this IFiscalInformationSource mapper)
        {
            // Entry point from any IFiscalInformationSource.
            return new FiscalInformationMapper(mapper);
        }
    }
}
