/*
 * Describes one workflow method parameter: its name, its type and whether it is required.
 */
using System;

namespace ZaldeVio.Plugin.Workflows.Model
{
    public class WorkflowParameter
    {
        public string Name { get; set; }

        public bool IsRequired { get; set; }

        public Type Type { get; set; }
    }
}
