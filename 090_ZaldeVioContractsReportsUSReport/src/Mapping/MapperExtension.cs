/*
 * Ends a mapper chain in one of two ways: building an IReduce type by reflection, or passing the
 * elements to a callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping
{
    public static class MapperExtension
    {
        public static T Reduce<T>(this IMapper mapper, params object[] aditionalParameters) where T : IReduce
        {
            var arguments = new object[] { mapper };

            arguments = arguments.Concat(aditionalParameters).ToArray();

            // Needs a public constructor of T taking the mapper and then the extra arguments in
            // order; otherwise CreateInstance throws MissingMethodException.
            return (T)Activator.CreateInstance(typeof(T), arguments);
        }

        public static T Reduce<T>(this IMapper mapper, Func<IEnumerable<XElement>, T> reduceCallback)
        {
            return reduceCallback(mapper.GetElements());
        }
    }
}
