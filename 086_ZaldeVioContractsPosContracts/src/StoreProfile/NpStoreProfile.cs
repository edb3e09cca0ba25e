using System.Collections.Generic;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Contracts.PosContracts.StoreProfile.TaxDefinitionObjects;
using ZaldeVio.Contracts.PosContracts.StoreProfile.LocalizationObjects;
using ZaldeVio.Contracts.PosContracts.StoreProfile.StoreHoursObjects;
using ZaldeVio.Contracts.PosContracts.StoreProfile.BusinessLimitsObjects;
namespace ZaldeVio.Contracts.PosContracts.StoreProfile
{
    /// <summary>
    /// Holds information about the restaurant facilities
    /// </summary>
    /// <remarks>
    /// </remarks>
    public class Facility : ConfigurationSectionHolder
    {
        /// <summary>
        /// Defines the name of the restaurant facility
        /// </summary>
        public readonly StringParameter Name = new StringParameter("Name", "Each facility of the restaurant must have a related 'Facility' parameter configured for them.");

        /// <summary>
        /// Constructor
        /// </summary>
        public Facility()
            : base("Facility", "Each facility of the restaurant must have a related 'Facility' parameter configured for them.")
        {
        }
    }

    /// <summary>
    /// Defines which points of distribution the store supports.
    /// </summary>
    public class PodType : ConfigurationSectionHolder
    {
        /// <summary>
        /// Defines the POD type that the store supports
        /// </summary>
        public readonly StringParameter Name = new StringParameter("Name", "Defines the POD type that the store supports");

        /// <summary>
        /// Constructor
        /// </summary>
        public PodType() : base("PodType", "Defines which points of distribution the store supports")
        {
        }
    }
    
    /// <summary>
    /// Holds parameters that are used by QSRs/Restaurant operations.
    /// </summary>
    /// <remarks>
    /// </remarks>
    public class StoreProfileConfig : ConfigurationSectionHolder
    {
        /// <summary>
        /// Defines the store ID, which is used for validation
        /// </summary>
        public readonly IntParameter Id = new IntParameter("Id", "Defines the store ID, which is used for validation");

        /// <summary>
        /// Defines the internal store RFM ID
        /// </summary>
        public readonly IntParameter RfmId = new IntParameter("RfmId", "Defines the internal store RFM ID");
        
        /// <summary>
        /// Defines an unique identifier code for your company.
        /// </summary>
        public readonly IntParameter CompanyId = new IntParameter("CompanyId", "Defines an unique identifier code for your company.");

        /// <summary>
        /// Defines the store adress
        /// </summary>
        public readonly StringParameter Adress = new StringParameter("Adress", "Defines the store adress");

        /// <summary>
        /// Defines the store ZIP code
        /// </summary>
        public readonly StringParameter ZipCode = new StringParameter("ZipCode", "Defines the store ZIP code");

        /// <summary>
        /// Defines the city where the restaurant is located
        /// </summary>
        public readonly StringParameter City = new StringParameter("City", "Defines the city where the restaurant is located");

        /// <summary>
        /// Defines the state code or name
        /// </summary>
        public readonly StringParameter State = new StringParameter("State", "Defines the state code or name");

        /// <summary>
        /// Defines the country where the restaurant is located
        /// </summary>
        public readonly StringParameter Country = new StringParameter("Country", "Defines the country where the restaurant is located");

        /// <summary>
        /// Defines the restaurant's e-mail.
        /// </summary>
        public readonly StringParameter Email = new StringParameter("Email", "Defines the restaurant's e-mail.");

        /// <summary>
        /// Defines the restaurant's home page
        /// </summary>
        public readonly StringParameter HomePage = new StringParameter("HomePage", "Defines the restaurant's home page");

        /// <summary>
        /// Defines the resturant's phone number
        /// </summary>
        public readonly StringParameter Phone = new StringParameter("Phone", "Defines the resturant's phone number");

        /// <summary>
        /// Defines the restaurant's help desk URL
        /// </summary>
        public readonly StringParameter HelpDeskInfo = new StringParameter("HelpDeskInfo", "Defines the restaurant's help desk URL");

        /// <summary>
        /// Defines which points of distribution the store supports.
        /// </summary>
        public ListSectionHolder<PodType> PodTypes = new ListSectionHolder<PodType>("PodTypes", "Defines which points of distribution the store supports.") { DefaultElements = new List<PodType>() };

        /// <summary>
        /// Defines the latitude geographical coordinate of the restaurant
        /// </summary>
        public readonly DoubleParameter Latitude = new DoubleParameter("Latitude", "Defines the latitude geographical coordinate of the restaurant");

        /// <summary>
        /// Defines the longitude geographical coordinate of the restaurant
        /// </summary>
        public readonly DoubleParameter Longitude = new DoubleParameter("Longitude", "Defines the longitude geographical coordinate of the restaurant");

        /// <summary>
        /// Defines the restaurant facilities available in the store
        /// </summary>
        public ListSectionHolder<Facility> Facilities = new ListSectionHolder<Facility>("Facilities", "Defines the restaurant facilities available in the store") { DefaultElements = new List<Facility>() };

        /// <summary>
        /// Defines the restaurant business limits
        /// </summary>
        public BusinessLimits BusinessLimits = new BusinessLimits();

        /// <summary>
        /// Defines the restaurant tax definition configuration
        /// </summary>
        public TaxDefinition TaxDefinition = new TaxDefinition();

        /// <summary>
        /// Defines the restaurant localization details
        /// </summary>
        public Localization Localization = new Localization();

        /// <summary>
        /// Defines the restaurant opening hours
        /// </summary>
        public StoreHours StoreHours = new StoreHours();

        /// <summary>
        /// Constructor
        /// </summary>
        public StoreProfileConfig() : base("StoreProfileConfig", "Configuration related to Store Profile")
        {
        }
    }
}
