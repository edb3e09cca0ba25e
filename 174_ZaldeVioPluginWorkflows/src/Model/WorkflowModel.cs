/*
 * Holds a resolved workflow: its lookup name, full name, method, priority, target instance and
 * parameter descriptions.
 */
using ZaldeVio.Contracts.Workflows;
using System.Collections.Generic;
using System.Reflection;

namespace ZaldeVio.Plugin.Workflows.Model
{
    public class WorkflowModel
    {
        /// <summary>
        /// Key in the plugin's workflow dictionary and in clash checks.
        /// </summary>
        public string Name { get; set; }

        public string FullName { get; set; }

        public MethodInfo Method { get; set; }

        public WorkflowPriority Priority { get; set; }

        public object ActivatorInstance { get; set; }

        public IEnumerable<WorkflowParameter> Parameters { get; set; }
    }
}
