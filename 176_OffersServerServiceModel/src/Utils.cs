/*
 * Adds extension methods that run DataAnnotations validation on any object and report all failures
 * together, either as a ValidationException or wrapped as the service's ModelValidationException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using OffersServer.ServiceModel.Exceptions;

namespace OffersServer.ServiceModel
{
    public static class Utils {
        public static void Validate ( this Object value )
        {
            var context = new ValidationContext( value, null, null );
            var results = new List<ValidationResult>();
            // Passing true checks every attribute, not only Required, and collects every failure
            // rather than stopping at the first.
            if ( !Validator.TryValidateObject( value, context, results, true ) ) {
                // Messages are joined with newlines, for example "The User Password must not be
                // empty.\nThe Salutation must not be empty."
                throw new ValidationException( results.Select( result =>
                    result.ErrorMessage ).Aggregate( ( exceptionMessage, errorMessage ) =>
                    string.Format( "{0}\n{1}", exceptionMessage, errorMessage ) ) );
            }
        }

        public static void ValidateWithFault ( this Object value )
        {
            try {
                value.Validate();
            }
            catch ( ValidationException exception ) {
                // Wrapping gives callers ErrorCode.ModelValidation and a ToFault that keeps the
                // joined message.
                throw new ModelValidationException( exception );
            }
        }
    }
}
