/*
 * Builds a WorkflowModel from a workflow method and the instance it runs on, describing each
 * method parameter and taking the name and priority from its WorkflowAttribute.
 */
using ZaldeVio.Contracts.Workflows;
using ZaldeVio.Framework;
using ZaldeVio.Plugin.Workflows.Model;
using System.Linq;
using System.Reflection;

namespace ZaldeVio.Plugin.Workflows.Helper
{
    public class WorkflowModelHelper
    {
        public static WorkflowModel CreateWorkflowMethod(object activatorInstance, MethodInfo method,
            string workflowNamespace)
        {
            // FullName starts as the given prefix and gets ".Name" appended below; for prefix
            // A.B.Ext and method Run with no attribute name, it ends as A.B.Ext.Run.
            var workflowModel = new WorkflowModel
            {
                Method = method,
                ActivatorInstance = activatorInstance,
                FullName = workflowNamespace,
                Parameters = method.GetParameters().Select(CreateWorkflowParameter).ToList()
            };

            FillWorkflowMethod(workflowModel, method);

            return workflowModel;
        }

        private static WorkflowParameter CreateWorkflowParameter(ParameterInfo parameter)
        {
            // A parameter without a default value counts as required.
            return new WorkflowParameter
            {
                Type = parameter.ParameterType,
                Name = parameter.Name,
                IsRequired = !parameter.IsOptional
            };
        }

        private static void FillWorkflowMethod(WorkflowModel workflowModel, MethodInfo methodInfo)
        {
            ((WorkflowAttribute[])methodInfo.GetCustomAttributes(typeof (WorkflowAttribute), false)).Each(attribute =>
            {
                // An attribute without a Name falls back to the method name; with several
                // attributes the last Name and Priority win, but each one appends to FullName.
                workflowModel.Priority = attribute.Priority;
                workflowModel.Name = attribute.Name ?? workflowModel.Method.Name;
                workflowModel.FullName += string.Format(".{0}", workflowModel.Name);
            });
        }
    }
}
