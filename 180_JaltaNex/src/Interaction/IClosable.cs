/*
 * Contract for objects that close through a single parameterless call.
 */
namespace JaltaNex.Interaction
{
    public interface IClosable
    {
        void close();
    }
}
