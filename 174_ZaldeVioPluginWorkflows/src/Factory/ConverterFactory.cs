/*
 * Converts a string into a requested type, preferring an imported custom parser registered for
 * that type and otherwise falling back to System.Convert.ChangeType.
 */
using ZaldeVio.Plugin.Workflows.Parser;
using System;
using System.ComponentModel.Composition;
using System.Linq;

namespace ZaldeVio.Plugin.Workflows.Factory
{
    [Export(typeof(IConverterFactory))]
    public class ConverterFactory : IConverterFactory
    {
        private ILookup<Type, ICustomParser> ConverterLookup { get; }

        [ImportingConstructor]
        public ConverterFactory([ImportMany] ICustomParser[] importedCustomParsers)
        {
            // A lookup rather than a dictionary, so two parsers for one type don't throw.
            ConverterLookup = importedCustomParsers.ToLookup(t => t.Type);
        }

        public object Convert(string value, Type type)
        {
            // A type with no parser yields an empty group, not an exception; with several, the
            // first imported wins.
            var convert = ConverterLookup[type].FirstOrDefault();

            return convert == null ? System.Convert.ChangeType(value, type) : convert.Parse(value);
        }
    }
}
