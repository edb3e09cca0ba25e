/*
 * Keeps sale type elements whose "name" attribute matches the given SaleType member's name;
 * WhereNameEquals creates the filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters
{
    public sealed class SaleTypeByNameFilter : Filter, ISaleTypeMap
    {
        private readonly SaleType _name;

        public SaleTypeByNameFilter(ISaleTypeMap mapper, SaleType name)
            : base(mapper)
        {
            _name = name;
        }

        public override IEnumerable<XElement> GetElements()
        {
            // The enum is compared by its name, ignoring case, so any casing of the member name
            // matches. A missing name falls back to the empty string, and because an enum name is
            // never empty, it never matches.
            return _mapper.GetElements().Where(c => c.GetAttribute<string>("name", string.Empty).Equals(_name.ToString(), StringComparison.InvariantCultureIgnoreCase));
        }
    }

    public static class SaleTypeByNameFilterExtension
    {
        public static ISaleTypeMap WhereNameEquals(this ISaleTypeMap mapper, SaleType name)
        {
            return new SaleTypeByNameFilter(mapper, name);
        }
    }
}
