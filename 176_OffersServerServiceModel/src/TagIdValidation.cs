/*
 * Builds and checks 11-digit tag ids made of 9 payload digits followed by two mod-11 check digits.
 * IsValid recomputes both check digits from the first nine characters and compares the result with
 * the input.
 */
using System;
using System.Globalization;
using System.Linq;

namespace OffersServer.ServiceModel
{
    public static class TagIdValidation
    {
        public static string AddCheckDigits(string tagId)
        {
            if (tagId.Length != 9) {
                throw new InvalidOperationException("Tag Id must have 9 digits without check digits");
            }

            // Two passes: the second pass weighs the first check digit too, so it runs over ten
            // digits.
            for (int i = 0; i < 2; ++i)
            {
                int mult = 2;
                int sum = 0;
                foreach (var chr in tagId.ToCharArray().Reverse())
                {
                    if (!char.IsDigit(chr))
                    {
                        throw new InvalidOperationException("String must have only digits");
                    }
                    // Weights run 2, 3, 4 and so on from the rightmost digit. For example,
                    // 123456789 sums to 210, and 210 % 11 is 1, giving 0. Then 1234567890 sums to
                    // 255, and 255 % 11 is 2, giving 9, so the result is 12345678909.
                    sum += (chr - '0') * mult;
                    mult += 1;
                }

                var rest = sum % 11;
                var val = rest < 2 ? 0 : 11 - rest;
                tagId += val.ToString(CultureInfo.InvariantCulture);
            }

            return tagId;
        }

        public static bool IsValid(string tagId) {
            if (tagId.Length != 11)
            {
                return false;
            }

            var withoutCheckDigits = tagId.Substring(0, 9);
            // A non-digit among the first nine characters makes AddCheckDigits throw instead of
            // returning false; a null tagId throws at the Length check.
            return tagId == AddCheckDigits(withoutCheckDigits);
        }
    }
}
