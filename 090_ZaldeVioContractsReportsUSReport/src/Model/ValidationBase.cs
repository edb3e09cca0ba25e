/*
 * Base validation that raises ApplicationException unless overridden; IsValid stays false until a
 * subclass sets it.
 */
using System;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public abstract class ValidationBase : IValidation
    {
        public virtual bool IsValid { get; protected set; }

        public abstract string Message { get; }

        public virtual Type ExceptionType => typeof(ApplicationException);
    }
}
