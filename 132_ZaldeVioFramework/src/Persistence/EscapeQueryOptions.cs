/*
 * Four escaping modes for search terms; Search defaults to EscapeAll.
 */
namespace ZaldeVio.Framework.Persistence
{
    public enum EscapeQueryOptions
    {
        AllowAllWildcards,

        AllowPostfixWildcard,

        EscapeAll,

        RawQuery
    }
}
