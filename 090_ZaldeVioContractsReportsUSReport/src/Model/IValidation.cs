/*
 * Validation result made up of a validity flag, a message and an associated exception Type.
 */
using System;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
	public interface IValidation
	{
		bool IsValid { get; }

		string Message { get; }

		Type ExceptionType { get; }
	}
}
