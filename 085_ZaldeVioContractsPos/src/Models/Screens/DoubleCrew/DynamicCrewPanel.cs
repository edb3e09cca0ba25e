/*
 * Empty class with no members or serialization attributes.
 */
namespace ZaldeVio.Contracts.Pos.Models.Screens.DoubleCrew
{
    public class DynamicCrewPanel
    {
        public DynamicCrewPanel()
        {
        }
    }

}
