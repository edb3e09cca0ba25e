/*
 * Contract for turning a string into a value of a runtime type.
 */
using System;

namespace ZaldeVio.Plugin.Workflows.Factory
{
    public interface IConverterFactory
    {
        object Convert(string value, Type type);
    }
}
