/*
 * Marks a workflow with an optional name and a priority that defaults to Medium. The parameterless
 * constructor leaves Name null. Priority values are spaced 100 apart, from Low at 100 to
 * Additional at 400.
 */
using System;

namespace ZaldeVio.Contracts.Workflows
{
    public class WorkflowAttribute : Attribute
    {
        public WorkflowAttribute(WorkflowPriority priority = WorkflowPriority.Medium)
        {
            Priority = priority;
        }

        public WorkflowAttribute(string name, WorkflowPriority priority = WorkflowPriority.Medium)
        {
            // Only space characters are trimmed, so "  Pay " becomes "Pay" but tabs remain. A null
            // name throws NullReferenceException.
            Name = name.Trim(' ');
            Priority = priority;
        }

        public string Name { get; private set; }

        public WorkflowPriority Priority { get; private set; }
    }

    public enum WorkflowPriority
    {
        Low = 100,
        Medium = 200,
        High = 300,

        // Further values named by callers built against another version of this enum.
        Additional = 400
    }
}
