/*
 * Message templates stored in a workflow response's ErrorMessage, filled with the workflow name
 * and, where it applies, the returned value and its type.
 */
namespace ZaldeVio.Plugin.Workflows
{
    public static class ResponseMessages
    {
        public static string WorkflowReturnedNull =
            "Workflow '{0}' has returned 'null'. It means that has no failure in workflow execution, so it was set 'true' in property 'Result'.";

        public static string WorkflowReturnedValidValue =
            "Workflow '{0}' has returned '{1}'. This value was set in property 'Result'.";

        /// <summary>
        /// Used when the returned value's text does not parse as a boolean.
        /// </summary>
        public static string WorfklowReturnedInvalidValue =
            "Workflow '{0}' has returned '{1}' of type '{2}'. This is not a valid value for a workflow execution.";
    }
}
