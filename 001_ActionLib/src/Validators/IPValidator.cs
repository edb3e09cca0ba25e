/*
 * Accepts dotted IPv4-style text: exactly three dots and a successful IPAddress.TryParse.
 */
using JaltaNex.Action;
using System;
using System.Linq;

namespace ActionLib.Validators
{
    class IPValidator : IValidatable
    {
        public bool validate(string input)
        {
            if (input == null) return false;
            try
            {
                // The three-dot check keeps out IPv6 text and shorter forms that TryParse also
                // accepts, such as a single number.
                if (input.Count<Char>(c => c == '.') == 3)
                {
                    System. Net.IPAddress temp;
                    
                    return  System.Net.IPAddress.TryParse(input, out temp);
                }
                else
                    return false;
            }
            catch(System.Exception e)
            {
                return false;
            }
        }
    }
}
