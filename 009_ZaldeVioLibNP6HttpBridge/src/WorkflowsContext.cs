/*
 * Holds one index per thread, so each thread sees its own value, starting at zero.
 */
namespace ZaldeVio.Lib.NP6HttpBridge
{
    using System;

    public static class WorkflowsContext
    {
        [ThreadStatic]
        public static int Index;
    }
}
