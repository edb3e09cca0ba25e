using System.Collections.Generic;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View
{
    /// <sumary>
    /// Mapeador do Savings
    /// </sumary>    
    /// <seealso cref="ElementMapper"/>	
    public class SavingsMapper : ElementMapper, ISavingsMap
    {
        /// <sumary>
        /// Construtor
        /// </sumary>
        /// <param name="context"></param>
        public SavingsMapper(IMapper context) : base(context) { }

        /// <sumary>
        /// Mapeamento do mapeador
        /// </sumary>
        /// <param name="context">Mapper</param>
        /// <returns>Elemento.</returns>
        protected override IEnumerable<XElement> Map(IMapper context)
        {
            // Selects only the direct "Savings" children of each source element.
            return context.GetElements().Elements("Savings");
        }
    }

    /// <sumary>
    /// Métodos de extensão para a classe SavingsMapper
    /// </sumary>
    public static class SavingsMapperExtension
    {
        /// <sumary>
        /// Retorna o view root element
        /// </sumary>
        /// <param name="mapper">Mapper</param>
        /// <returns>Um SavingsMapper ou Mapper.</returns>
        public static ISavingsMap Savings(this ISavingsSource mapper)
        {
            // Only ISavingsSource mappers can be followed by Savings, which keeps the chain order
            // fixed by type.
            return new SavingsMapper(mapper);
        }
    }
}
