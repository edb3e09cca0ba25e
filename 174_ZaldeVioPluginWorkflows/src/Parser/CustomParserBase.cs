/*
 * Base for custom parsers that reports the generic argument as the target type.
 */
using System;

namespace ZaldeVio.Plugin.Workflows.Parser
{
    public abstract class CustomParserBase<T> : ICustomParser
    {
        public Type Type { get; } = typeof(T);

        public abstract object Parse(string value);
    }
}
