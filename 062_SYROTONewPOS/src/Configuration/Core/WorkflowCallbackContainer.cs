/*
 * Pairs a workflow name with a parameterless callback. Two containers count as equal when their
 * names match, whatever their callbacks.
 */
using System;

namespace SYROTO.NewPOS.Configuration.Core
{
    public class WorkflowCallbackContainer : IEquatable<WorkflowCallbackContainer>
    {
        public WorkflowCallbackContainer()
        {
        }

        public WorkflowCallbackContainer(string name, Action callback)
        {
            WorkflowName = name;
            CallbackDelegate = callback;
        }

        public string WorkflowName { get; set; }

        public Action CallbackDelegate { get; set; }

        /// <summary>
        /// The argument must not be null, since its name is read directly.
        /// </summary>
        public bool Equals(WorkflowCallbackContainer other)
        {
            return 
                (WorkflowName == other.WorkflowName);
        }
    }
}
