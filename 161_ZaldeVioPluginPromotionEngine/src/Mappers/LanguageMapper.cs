/*
 * Converts Language objects between the framework contract schema and the core engine schema, in
 * both directions, as extension methods. Each direction builds a new object and copies the same
 * seven properties one for one, so a property added to either type needs a line in both methods.
 */
using FWSchema = ZaldeVio.Contracts.PosContracts.Promotion;
using CoreSchema = PromotionEngine.Core;

namespace ZaldeVio.Plugin.PromotionEngine.Mappers
{
    public static class LanguageMapper
    {
        public static CoreSchema.Language ToCoreObject(this FWSchema.Language origin)
        {
            // A null input yields null rather than an empty object, so callers can map optional
            // values without checking first.
            if (origin is null) return null;
            return new CoreSchema.Language
            {
                Code = origin.Code,
                Question = origin.Question,
                LanguageName = origin.LanguageName,
                LongDescription = origin.LongDescription,
                Name = origin.Name,
                Parent = origin.Parent,
                ShortDescription = origin.ShortDescription
            };
        }

        public static FWSchema.Language ToFrameworkObject(this CoreSchema.Language origin)
        {
            if (origin is null) return null;
            return new FWSchema.Language
            {
                Code = origin.Code,
                Question = origin.Question,
                LanguageName = origin.LanguageName,
                LongDescription = origin.LongDescription,
                Name = origin.Name,
                Parent = origin.Parent,
                ShortDescription = origin.ShortDescription
            };
        }
    }
}
