/*
 * Format strings for debug messages, with numbered placeholders that always start with the node
 * name. WorkflowsExtensionBase.CallBc writes a debug message with the same text as
 * BcExecutedSuccessfully.
 */
namespace ZaldeVio.Contracts.Workflows
{
    public static class DebugLogs
    {
        public const string BcExecutedSuccessfully = "Node: {0}. BC '{1}' executed successfully. Server Prefix: [{2}]. Server Port: [{3}] Parameters: [{4}]. BC Result: [{5}].";
        public const string RequiredParameterNotFound = "Node: {0}. Workflow: '{1}'. Required parameter '{2}' was not found in parameter list.";
        public const string ErrorConvertingParameter = "Node: {0}. Workflow: '{1}'. There was an error converting parameter '{2}' with the value: '{3}'. The expected type was : '{4}'. Error message: '{5}'.";
        public const string WorkflowNotFound = "Node: {0}. Workflow '{1}' was not found.";
    }
}
