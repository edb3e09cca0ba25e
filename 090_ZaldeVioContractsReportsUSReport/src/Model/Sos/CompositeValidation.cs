/*
 * Combines several validations into one whose IsValid is true only when every member is valid and
 * whose Message is the single message they all share.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos
{    
    public class CompositeValidation : ValidationBase
    {
        private string message;

        public override string Message
        {
            get { return message; }
        }

        public IEnumerable<ValidationBase> Validations { get; }

        public CompositeValidation(params ValidationBase[] validations)
        {
            Validations = validations;

            (bool IsValid, string Message) result = Validations.Aggregate((IsValid: true, Message: string.Empty), 
                (aggregated, current) =>
                {
                    // Every member must carry the same message: messages A then A pass, while A
                    // then B throws when B is reached; with no members the result is valid with an
                    // empty message.
                    if (!aggregated.Message.Equals(string.Empty) && !aggregated.Message.Equals(current.Message))
                    {
                        throw new Exception("Invalid composition.");
                    }
                    return (aggregated.IsValid && current.IsValid, current.Message);
                }
            );

            IsValid = result.IsValid;
            message = result.Message;
        }
    }
}
