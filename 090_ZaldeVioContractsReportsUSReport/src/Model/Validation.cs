/*
 * Turns a failed IValidation into an exception built from its ExceptionType with Message as the
 * only argument; that type needs a public constructor taking one string.
 */
using System;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
   public static class Validation
   {
      public static void ThrowsIfIsNotValid(this IValidation validation)
      {
         if (!validation.IsValid)
         {
            throw (Exception)Activator.CreateInstance(validation.ExceptionType, validation.Message);
         }
      }
   }
}
