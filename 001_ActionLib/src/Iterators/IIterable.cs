/*
 * Two-way iterator whose steps report success and whose current item is settable.
 */
namespace ActionLib.Iterators
{
    interface IIterable<T>
    {
         bool next();
         bool previous();
         T Current
        {
            get;
            set;
        }

    }
}
