/*
 * Contract for handling back and home navigation presses.
 */
namespace JaltaNex.Interaction
{
    public interface INavigatable
    {

        void onBackPressed();

        void onHomePressed();
    }
}
