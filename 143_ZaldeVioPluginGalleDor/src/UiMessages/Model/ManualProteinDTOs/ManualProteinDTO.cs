/*
 * Product code and name pair filled by ManualProteinPanelMessage.
 */
namespace ZaldeVio.Plugin.GalleDor.UiMessages.Model.ManualProteinDTOs
{
    public class ManualProteinDTO
    {
        public int ProductCode { get; set; }
        public string Name { get; set; }
    }
}
