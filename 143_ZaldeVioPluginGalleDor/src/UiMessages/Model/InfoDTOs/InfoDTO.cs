/*
 * Builds the per-platen info view for the UI by pairing each protein's cooking-time configuration
 * with the product name found by product code. Each protein carries its current cooking time and
 * alerts cast to AlertInfoDTO. Unlike the food-safety view, no configuration is filtered out; all
 * are ordered by name. The sequences are deferred and are re-evaluated against the source
 * collections on each enumeration.
 */
using System.Collections.Generic;
using System.Linq;

using ZaldeVio.Plugin.GalleDor.Model;

using System.Runtime.Serialization;

namespace ZaldeVio.Plugin.GalleDor.UiMessages.Model.InfoDTOs 
{
    public class InfoDTO
    {
        [DataMember]
        public int PlatenKey { get; set; }

        [DataMember]
        public string PlatenName { get; set; }

        [DataMember]
        public IEnumerable<ProteinInfoDTO> ProteinConfigurations { get; set; }


        public InfoDTO(
            int platenKey,
            string platenName,
            IEnumerable<ProteinCookingTimeConfiguration> cookTimeConfigurations,
            IEnumerable<ProteinProductInformation> proteinProductInformationList)
        {
            PlatenKey = platenKey;
            PlatenName = platenName;
            // Every configuration is kept, even one with no cooking time; ordering is by Name,
            // with null names first.
            ProteinConfigurations =
            ProteinConfigurationEnumerator(cookTimeConfigurations, proteinProductInformationList)
                .OrderBy(a => a.Name);
        }

        private IEnumerable<ProteinInfoDTO> ProteinConfigurationEnumerator(
            IEnumerable<ProteinCookingTimeConfiguration> cookTimeConfigurations,
            IEnumerable<ProteinProductInformation> proteinProductInformationList)
        {
            foreach (ProteinCookingTimeConfiguration cto in cookTimeConfigurations)
            {
                ProteinInfoDTO dto = new ProteinInfoDTO()
                {
                    Name = proteinProductInformationList.FirstOrDefault(a => a.ProductCode == cto.ProductCode)?.Name,
                    Alerts = cto.Alerts.Select(alertModel => (AlertInfoDTO)alertModel),
                    CurrentCookingTime = cto.CurrentCookingTime
                };
                yield return dto;
            }
        }
    }

    public class ProteinInfoDTO
    {
        public string Name { get; set; }

        public int CurrentCookingTime { get; set; }

        public IEnumerable<AlertInfoDTO> Alerts { get; set; }
    }
}
