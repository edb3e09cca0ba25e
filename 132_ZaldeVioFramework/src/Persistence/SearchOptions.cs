/*
 * Four search modes; Guess, value 3, is the default of IPersistenceQueryable.Search.
 */
namespace ZaldeVio.Framework.Persistence
{
    public enum SearchOptions
    {
        And,

        Or,

        Not,

        Guess
    }
}
