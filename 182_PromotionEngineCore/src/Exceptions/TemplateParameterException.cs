/*
 * Exception that carries the template Parameter that failed. The parameter validators throw it
 * with a message naming the value and the parameter. The three constructors differ only in whether
 * a message and an inner exception are passed to the base.
 */
using System;

namespace PromotionEngine.Core.Exceptions
{
    [Serializable]
    public class TemplateParameterException : PromotionEngineException
    {
        /// <summary>
        /// Name of the parameter that caused problem.
        /// </summary>
        public Parameter Param { get; private set; }

        public TemplateParameterException(Parameter param)
        {
            Param = param;
        }

        public TemplateParameterException(Parameter param, String message)
            : base(message)
        {
            Param = param;
        }

        public TemplateParameterException(Parameter param, String message, Exception inner)
            : base(message, inner)
        {
            Param = param;
        }
    }
}
