/*
 * Base for wrappers around an inner mapper: subclasses compute GetElements from _mapper, whereas
 * Mapper fixes its sequence at construction.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public abstract class Filter : IMapper
    {
        #region Fields

        protected readonly IMapper _mapper;

        #endregion

        #region Methods

        public abstract IEnumerable<XElement> GetElements();

        #endregion

        #region Constructors

        protected Filter(IMapper mapper)
        {
            _mapper = mapper;
        }

        #endregion
    }
}
