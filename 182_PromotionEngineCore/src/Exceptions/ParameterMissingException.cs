/*
 * Template parameter error whose message names the required parameter that was missing.
 */
using System;

namespace PromotionEngine.Core.Exceptions
{
    [Serializable]
    public class ParameterMissingException : TemplateParameterException
    {
        public ParameterMissingException(Parameter param)
            : base(param, "Missing required parameter: " + param.Name) { }
    }
}
