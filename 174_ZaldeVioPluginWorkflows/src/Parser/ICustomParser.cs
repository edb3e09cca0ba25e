/*
 * Contract for a string parser tied to one target type.
 */
using System;

namespace ZaldeVio.Plugin.Workflows.Parser
{
    public interface ICustomParser
    {
        Type Type { get; }

        object Parse(string value);
    }
}
