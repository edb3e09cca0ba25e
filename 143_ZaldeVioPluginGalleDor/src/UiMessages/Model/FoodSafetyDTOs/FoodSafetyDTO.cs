/*
 * Builds the per-platen food-safety view for the UI by joining each protein's cooking-time
 * configuration with the product information that has the same product code. Each configuration
 * becomes a ProteinFoodSafetyDTO whose alerts are converted through the explicit operator on
 * AlertFoodSafetyDTO. The constructor keeps only proteins with a positive cooking time and orders
 * them by name. The resulting sequences are deferred, so the source collections are read again
 * each time ProteinConfigurations or Alerts is enumerated.
 */
using System.Collections.Generic;
using System.Linq;

using ZaldeVio.Plugin.GalleDor.Model;

using System.Runtime.Serialization;

namespace ZaldeVio.Plugin.GalleDor.UiMessages.Model.FoodSafetyDTOs 
{
    public class AlertFoodSafetyDTO
    {
        public string Key { get; set; }

        public string Name { get; set; }

        public int Time { get; set; }

        public int Adjustment { get; set; }

        /// <summary>
        /// Copies key, name, time and adjustment field by field; used by the Select over each
        /// configuration's alerts.
        /// </summary>
        public static explicit operator AlertFoodSafetyDTO(AlertConfiguration alertModel)
        {
            return new AlertFoodSafetyDTO()
            {
                Key = alertModel.Key,
                Name = alertModel.Name,
                Time = alertModel.Time,
                Adjustment = alertModel.Adjustment
            };
        }
    }

    public class ProteinFoodSafetyDTO
    {
        public int ProductCode { get; set; }

        public string Name { get; set; }

        public int CookingTime { get; set; }

        public int Adjustment { get; set; }

        public IEnumerable<AlertFoodSafetyDTO> Alerts { get; set; }
    }

    public class FoodSafetyDTO
    {
        [DataMember]
        public int PlatenKey { get; set; }

        [DataMember]
        public string PlatenName { get; set; }

        [DataMember]
        public IEnumerable<ProteinFoodSafetyDTO> ProteinConfigurations { get; set; }


        public FoodSafetyDTO(
            int platenKey,
            string platenName,
            IEnumerable<ProteinCookingTimeConfiguration> cookTimeConfigurations,
            IEnumerable<ProteinProductInformation> proteinProductInformationList)
        {
            PlatenKey = platenKey;
            PlatenName = platenName;
            // Configurations with codes 10 (CookingTime 0), 20 ("Steak") and 30 ("Bacon") yield
            // Bacon then Steak; code 10 is dropped. A null Name sorts ahead of all others.
            ProteinConfigurations = 
                ProteinConfigurationEnumerator(cookTimeConfigurations, proteinProductInformationList)
                .Where(a => a.CookingTime > 0)
                .OrderBy(a => a.Name);
        }

        private IEnumerable<ProteinFoodSafetyDTO> ProteinConfigurationEnumerator(
            IEnumerable<ProteinCookingTimeConfiguration> cookTimeConfigurations,
            IEnumerable<ProteinProductInformation> proteinProductInformationList)
        {
            foreach (ProteinCookingTimeConfiguration cto in cookTimeConfigurations)
            {
                ProteinFoodSafetyDTO dto = new ProteinFoodSafetyDTO()
                {
                    Adjustment = cto.Adjustment,
                    Alerts = cto.Alerts.Select(alertModel => (AlertFoodSafetyDTO)alertModel),
                    CookingTime = cto.CookingTime,
                    ProductCode = cto.ProductCode,
                    Name = proteinProductInformationList.FirstOrDefault(a => a.ProductCode == cto.ProductCode)?.Name,
                };
                yield return dto;
            }
        }
    }
}
