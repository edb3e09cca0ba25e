/*
 * Pairs an assembly with a set of string name/value parameters, with no behavior of its own.
 */
using System.Collections.Generic;
using System.Reflection;

namespace ZaldeVio.Framework.Microkernel.Drivers
{
    public class DriverInfo
    {
        public Assembly Assembly { get; set; }

        public IDictionary<string, string> Parameters { get; set; }
    }
}
