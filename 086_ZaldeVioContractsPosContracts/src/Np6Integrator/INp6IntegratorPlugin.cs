namespace ZaldeVio.Contracts.PosContracts.Np6Integrator
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Linq;
    using ZaldeVio.Framework.Np6Messaging;

    /// <summary>
    /// Defines the available public methods of the plugin base class to service developers.
    /// </summary>
    /// <remarks>
    /// This interface is implemented by the Np6Integrator class
    /// It was first created to import the messaging functionality into ZaldeVio.Framework
    /// </remarks>
    public interface INp6IntegratorPlugin
    {
        /// <summary>
        /// Gets the storeDb's xml
        /// </summary>
        XElement StoreDbXml { get; }

        /// <summary>
        /// Gets the screenDb's xml
        /// </summary>
        XElement ScreenXml { get; }

        /// <summary>
        /// Gets the posDbs' xmls
        /// </summary>
        IDictionary<string, XElement> PosDbXmls { get; }

        /// <summary>
        /// Gets the dictionary containing the key of the modified posDbs' xmls
        /// </summary>
        HashSet<string> ModifiedPosDbKeys { get; }

        /// <summary>
        /// Gets the zaldevio's command line arguments
        /// </summary>
        IDictionary<string, string[]> PosCommandLineArgs { get; }

        /// <summary>
        /// Get the messaging controller.
        /// </summary>
        INp6MessagingController Messaging { get; }

        /// <summary>
        /// Gets the resource name of the executing service bin directory
        /// </summary>
        string ResourceName { get; }

        /// <summary>
        /// Gets the IP Address of this machine
        /// </summary>
        string IpAddress { get; }

        /// <summary>
        /// Register a Np6Integrator np# command.
        /// </summary>
        /// <param name="command">
        /// The zaldeVio command.
        /// </param>
        /// <param name="callback">
        /// The callback attached to the command.
        /// </param>
        void RegisterZaldeVioCommand(string command, ZaldeVioCommand callback);

        /// <summary>
        /// Unregister a Np6Integrator np# command.
        /// </summary>
        /// <param name="command">
        /// The command to be removed.
        /// </param>
        /// <param name="callback">
        /// The callback.
        /// </param>
        void UnregisterZaldeVioCommand(string command, ZaldeVioCommand callback);

        /// <summary>
        /// The get store profile config.
        /// </summary>
        /// <param name="sectionName">
        /// The section name.
        /// </param>
        /// <param name="paramName">
        /// The param name.
        /// </param>
        /// <param name="fallback">
        /// The fallback.
        /// </param>
        /// <returns>
        /// Returns the value of the Param with the specified name inside the store profile
        /// </returns>
        string GetStoreProfileConfig(string sectionName, string paramName, string fallback = null);

        /// <summary>
        /// Get the parameters of a specified section within a configuration.
        /// </summary>
        /// <param name="serviceIdentifier">
        /// The service Name.
        /// </param>
        /// <param name="configurationName">
        /// The configuration Name.
        /// </param>
        /// <param name="sectionName">
        /// The section Name.
        /// </param>
        /// <param name="posDb">
        /// The pos db.
        /// </param>
        /// <returns>
        /// Returns a dictionary with all the parameters found
        /// </returns>
        Dictionary<string, string> GetConfigurationSectionParameters(
            string serviceIdentifier,
            string configurationName,
            string sectionName,
            XElement posDb = null);

        /// <summary>
        /// The get configuration section parameters from service.
        /// </summary>
        /// <param name="serviceIdentifier">
        /// The service identifier.
        /// </param>
        /// <param name="configurationName">
        /// The configuration name.
        /// </param>
        /// <param name="sectionName">
        /// The section name.
        /// </param>
        /// <returns>
        /// The System.Collections.Generic.Dictionary`2[T -> System.String][T -> System.String].
        /// </returns>
        Dictionary<string, string> GetConfigurationSectionParametersFromService(
            string serviceIdentifier, string configurationName, string sectionName);

        /// <summary>
        /// The get configuration sections.
        /// </summary>
        /// <param name="serviceIdentifier">
        /// The service identifier.
        /// </param>
        /// <param name="configurationName">
        /// The configuration name.
        /// </param>
        /// <param name="sectionLikeName">
        /// The section like name.
        /// </param>
        /// <returns>
        /// The System.Collections.Generic.Dictionary`2[T -> System.String][T -> System.Collections.Generic.Dictionary`2[
        /// T -> System.String][T -> System.String]].
        /// </returns>
        Dictionary<string, Dictionary<string, string>> GetConfigurationSections(
            string serviceIdentifier, 
            string configurationName, 
            string sectionLikeName);

        /// <summary>
        /// Retrieves a specified parameter of a given configuration section of Rrds.dll.config file. The return
        /// is specific to the service configuration file.
        /// </summary>
        /// <param name="configurationName">
        /// The service Name.
        /// </param>
        /// <param name="sectionName">
        /// The configuration Name.
        /// </param>
        /// <param name="paramName">
        /// The section Name.
        /// </param>
        /// <param name="fallback">
        /// The fallback.
        /// </param>
        /// <returns>
        /// Returns the specified parameter value or if not specified the fallback value.
        /// </returns>
        string GetConfigurationParam(string configurationName, string sectionName, string paramName, string fallback = null);

        /// <summary>
        /// The get configuration param using section comparer.
        /// </summary>
        /// <param name="configurationName">
        /// The configuration name.
        /// </param>
        /// <param name="sectionName">
        /// The section name.
        /// </param>
        /// <param name="paramName">
        /// The param name.
        /// </param>
        /// <param name="fallback">
        /// The fallback.
        /// </param>
        /// <param name="sectionComparer">
        /// The section comparer.
        /// </param>
        /// <returns>
        /// The System.String.
        /// </returns>
        string GetConfigurationParamUsingSectionComparer(string configurationName, string sectionName, string paramName, string fallback, StringComparer sectionComparer = null);

        /// <summary>
        /// Get the identifier of the active services for the given service type
        /// </summary>
        /// <param name="serviceType">
        /// The service type.
        /// </param>
        /// <returns>
        /// Returns an enumerable of services identifiers
        /// </returns>
        IEnumerable<string> GetServices(string serviceType);

        /// <summary>
        /// Retrieves the services of the specified type that has at least one section with the supplied section name
        /// and with a parameter with the supplied parameter attribute and value. 
        /// The name of the section is matched based on the rule defined by the section comparer.
        /// </summary>
        /// <param name="serviceType">
        /// The service type to filter service identifiers.
        /// </param>
        /// <param name="sectionName">
        /// Name of the section.
        /// </param>
        /// <param name="parameterAttribute">
        /// The parameter attribute.
        /// </param>
        /// <param name="parameterValue">
        /// The parameter value.
        /// </param>
        /// <param name="sectionComparer">
        /// The section comparer.
        /// </param>
        /// <returns>
        /// Returns an enumerable containing services identifiers that comply with the supplied critaria
        /// </returns>
        IEnumerable<string> GetServicesBySectionAndParameter(string serviceType, string sectionName, string parameterAttribute, string parameterValue, StringComparer sectionComparer);

        /// <summary>
        /// The get service configuration param using section comparer.
        /// </summary>
        /// <param name="serviceIdentifier">
        /// The service identifier.
        /// </param>
        /// <param name="sectionName">
        /// The section name.
        /// </param>
        /// <param name="paramName">
        /// The param name.
        /// </param>
        /// <param name="fallback">
        /// The fallback.
        /// </param>
        /// <param name="sectionComparer">
        /// The section comparer.
        /// </param>
        /// <returns>
        /// The System.String.
        /// </returns>
        string GetServiceConfigurationParamUsingSectionComparer(string serviceIdentifier, string sectionName, string paramName, string fallback, StringComparer sectionComparer = null);

        /// <summary>
        /// Retrieves the parameter value from the give service section. If no section is available returns the fallback
        /// value.
        /// If none exists for the service, search store wide if exists, otherwise returns fallback
        /// </summary>
        /// <param name="serviceIdentifier">
        /// The service identifier.
        /// </param>
        /// <param name="sectionName">
        /// The section name.
        /// </param>
        /// <param name="paramName">
        /// The param name.
        /// </param>
        /// <param name="fallback">
        /// The fallback.
        /// </param>
        string GetServiceConfigurationParam(string serviceIdentifier, string sectionName, string paramName, string fallback = null);

        /// <summary>
        /// Gets all the Parameters of the service section identified by its name, no matter what type is the service.
        /// The name of the section is matched based on the rule defined by the section comparer.
        /// </summary>
        /// <param name="serviceIdentifier">
        /// Name of the service section.
        /// </param>
        /// <param name="sectionName">
        /// Name of the section.
        /// </param>
        /// <param name="sectionComparer">
        /// The section comparer.
        /// </param>
        /// <returns>
        /// Dictionary of params if found, and null when not found.
        /// </returns>
        Dictionary<string, string> GetServiceSectionParametersUsingSectionComparer(string serviceIdentifier, string sectionName, StringComparer sectionComparer = null);
        
        /// <summary>
        /// Gets all the Parameters of the service section identified by its name, no matter what type is the service.
        /// </summary>
        /// <param name="serviceIdentifier">
        /// Name of the service section.
        /// </param>
        /// <param name="sectionName">
        /// Name of the section.
        /// </param>
        Dictionary<string, string> GetServiceSectionParameters(string serviceIdentifier, string sectionName);

        /// <summary>
        /// Retrieves all service sections (configurations): Dictionary of Dictionary by services and then name. 
        /// Filters the sections to be retrieved by the supplied section like name <paramref name="sectionLikeName"/>. 
        /// If this parameter is null or empty, all sections will be retrieved.
        /// </summary>
        /// <param name="serviceIdentifier">
        /// Name of the service section.
        /// </param>
        /// <param name="sectionLikeName">
        /// A part of the section name to be used as filter on what sections to retrieve.
        /// It both, leading and trailing string case independent wild char (*) is accepted. 
        /// </param>
        /// <returns>
        /// Returns a dictionary of sections. 
        /// </returns>
        Dictionary<string, Dictionary<string, string>> GetServiceSections(string serviceIdentifier, string sectionLikeName);

        /// <summary>
        /// The get sections from configuration.
        /// </summary>
        /// <param name="configurationType">
        /// The configuration type.
        /// </param>
        /// <param name="sectionLikeName">
        /// The section like name.
        /// </param>
        /// <returns>
        /// The System.Collections.Generic.Dictionary`2[T -> System.String][T -> System.Collections.Generic.Dictionary`2[
        /// T -> System.String][T -> System.String]].
        /// </returns>
        Dictionary<string, Dictionary<string, string>> GetSectionsFromConfiguration(string configurationType, string sectionLikeName);

        /// <summary>
        /// Get service adapters in a list of dictionary of string, string where the key is the adaptor name
        /// and the value is the adaptor params
        /// </summary>
        /// <param name="serviceIdentifier">
        /// Name of the service identifier.
        /// </param>
        /// <param name="adaptorName">
        /// Name of the adaptor to search for. If empty all adaptors are retrieved
        /// </param>
        /// <param name="fallback">
        /// The fallback.
        /// </param>
        /// <param name="startOnLoadFilter">
        /// The start On Load Filter.
        /// </param>
        /// <returns>
        /// The System.Collections.Generic.Dictionary`2[T -> System.String][T -> System.Collections.Generic.Dictionary`2[
        /// T -> System.String][T -> System.String]].
        /// </returns>
        Dictionary<string, Dictionary<string, string>> GetServiceAdaptor(string serviceIdentifier, string adaptorName, Dictionary<string, Dictionary<string, string>> fallback, bool? startOnLoadFilter = null);

        /// <summary>
        /// Get service adapters in a list of dictionary of string, string where the key is the adaptor name
        /// and the value is the adaptor params
        /// </summary>
        /// <param name="serviceIdentifier">
        /// Name of the service identifier.
        /// </param>
        /// <param name="adaptorType">
        /// Name of the adaptor need to search.  
        /// </param>
        /// <param name="fallback">
        /// List of the adaptor to return if nothing need to search
        /// </param>
        /// <param name="startOnLoadFilter">
        /// The start On Load Filter.
        /// </param>
        /// <returns>
        /// List of the adapters corresponding with parameters
        /// </returns>
        Dictionary<string, Dictionary<string, string>> GetServiceAdaptorByType(
            string serviceIdentifier,
            string adaptorType,
            Dictionary<string, Dictionary<string, string>> fallback = null,
            bool? startOnLoadFilter = null);

        /// <summary>
        /// Retrieves the parameter of the service adaptor.
        /// </summary>
        /// <param name="serviceIdentifier">
        /// The service Name.
        /// </param>
        /// <param name="adaptorName">
        /// The adaptor Name.
        /// </param>
        /// <param name="sectionName">
        /// The section Name.
        /// </param>
        /// <param name="paramName">
        /// The param Name.
        /// </param>
        /// <param name="fallback">
        /// The value of the fallback parameter to be returned in the case it was not available.
        /// </param>
        /// <returns>
        /// Returns the value of the specified parameter of the service adaptor or if not available returns fallback
        /// value.
        /// </returns>
        string GetServiceAdaptorParam(string serviceIdentifier, string adaptorName, string sectionName, string paramName, string fallback = null);

        /// <summary>
        /// Retrieves the specific service defined attribute(element name) value
        /// </summary>
        /// <param name="serviceIdentifier">
        /// The service identifier.
        /// </param>
        /// <param name="attributeName">
        /// The attribute name is the element name in the service's xml tag
        /// </param>
        /// <param name="fallback">
        /// fallback
        /// </param>
        /// <returns>
        /// Attribute value
        /// </returns>
        string GetServiceAttributes(string serviceIdentifier, string attributeName, string fallback);

        /// <summary>
        /// Get all services catalogued as used services by the specified serviceIdentifier.
        /// </summary>
        /// <param name="serviceIdentifier">
        /// Name of the service to look.
        /// </param>
        /// <param name="serviceType">
        /// Type of services to filter the results
        /// </param>
        /// <returns>
        /// Returns a dictionary with service identifier as key and its type as value.
        /// </returns>
        Dictionary<string, string> GetUsedServices(string serviceIdentifier, string serviceType);

        /// <summary>
        /// Retrieves active services which have the specified section and within it a parameter
        /// which has the supplied attribute and value.
        /// </summary>
        /// <param name="productionSectionName">
        /// Name of the production section.
        /// </param>
        /// <param name="parameterName">
        /// Name of the parameter that identifies the type of the service
        /// </param>
        /// <param name="serviceAttribute">
        /// Attribute of the service that will be the source of the service name.
        /// </param>
        /// <returns>
        /// Dictionary of available service names of that type, empty if none was found.
        /// </returns>
        Dictionary<string, string> GetProductionParameters(string productionSectionName, string parameterName, string serviceAttribute);

        /// <summary>
        /// If the service is loaded, stops the service and remove it from ServicesXml in memory
        /// </summary>
        /// <param name="serviceIdentifier">
        /// Identifier of the service that needs to be loaded
        /// </param>
        void DisableService(string serviceIdentifier);

        /// <summary>
        /// The disable adaptor.
        /// </summary>
        /// <param name="serviceIdentifier">
        /// The service identifier.
        /// </param>
        /// <param name="adaptorName">
        /// The adaptor name.
        /// </param>
        void DisableAdaptor(string serviceIdentifier, string adaptorName);

        /// <summary>
        /// Update the parameter value of the given service configuration. If parameter does not exist the new
        /// parameter will be created.
        /// </summary>
        /// <param name="serviceIdentifier">
        /// Name of the service.
        /// </param>
        /// <param name="sectionName">
        /// Name of the section.
        /// </param>
        /// <param name="paramName">
        /// Name of the parameter to be updated.
        /// </param>
        /// <param name="value">
        /// Value of the parameter to be updated.
        /// </param>
        void SetConfigurationParam(string serviceIdentifier, string sectionName, string paramName, string value);

        /// <summary>
        /// The set store wide configuration param.
        /// </summary>
        /// <param name="referenceServiceIdentifier">
        /// The reference service identifier.
        /// </param>
        /// <param name="configurationName">
        /// The configuration name.
        /// </param>
        /// <param name="sectionName">
        /// The section name.
        /// </param>
        /// <param name="paramName">
        /// The param name.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        void SetStoreWideConfigurationParam(string referenceServiceIdentifier, string configurationName, string sectionName, string paramName, string value);

        /// <summary>
        /// Retrieves active services of the specified type that have the supplied section name
        /// with a parameter with the supplied parameter attribute and value. And from the retrieved services
        /// remove them and return a dictionary of removed service identifier and its removed nodes by service type.
        /// </summary>
        /// <param name="serviceType">
        /// The service type to filter service identifiers
        /// </param>
        /// <param name="sectionName">
        /// Name of the production section.
        /// </param>
        /// <param name="parameterAttribute">
        /// Parameter that defines the type of the service.
        /// </param>
        /// <param name="parameterValue">
        /// Value of the parameter.
        /// </param>
        /// <param name="sectionComparer">
        /// The section comparer.
        /// </param>
        /// <returns>
        /// Dictionary of available service names of that type, empty if none was found.
        /// </returns>
        IDictionary<string, IEnumerable<XElement>> RemoveActiveServicesBySectionAndParameter(
            string serviceType, 
            string sectionName, 
            string parameterAttribute, 
            string parameterValue,
            StringComparer sectionComparer = null);

        /// <summary>
        /// Update the parameter of a service within a service adaptor. If the parameter does not exist
        /// it will create it.
        /// </summary>
        /// <param name="serviceIdentifier">
        /// Name of the service.
        /// </param>
        /// <param name="adaptorName">
        /// Name of the adaptor.
        /// </param>
        /// <param name="sectionName">
        /// Name of the section.
        /// </param>
        /// <param name="paramName">
        /// Name of the parameter to be updated.
        /// </param>
        /// <param name="value">
        /// Value of the parameter to be updated
        /// </param>
        void SetAdaptorConfigurationParam(string serviceIdentifier, string adaptorName, string sectionName, string paramName, string value);

        /// <summary>
        /// Initializes the plugin extensions.
        /// </summary>
        void InitializePluginExtensions();

        /// <summary>
        /// The execute action if file changed.
        /// </summary>
        /// <param name="file">
        /// The file.
        /// </param>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <param name="extension">
        /// The extension.
        /// </param>
        /// <param name="action">
        /// The action.
        /// </param>
        /// <returns>
        /// The System.Boolean.
        /// </returns>
        bool ExecuteActionIfFileChanged(string file, string path, string extension, Action action);

        /// <summary>
        ///  Creates a configuration section.
        /// </summary>
        /// <param name="sectionName">
        /// The name of the configuration section.
        /// </param>
        /// <param name="nodeName">
        /// The name of the xml node containing the config items
        /// </param>
        /// <returns>
        /// A ConfigurationSection object
        /// </returns>
        ICommitableConfigurationSectionBuilder CreateConfigurationSectionBuilder(string sectionName, string nodeName = null);

        /// <summary>
        /// Adds a new type of service used by this service as a used service.
        /// The service type must be accredited in the Need4 file Tank/XStore/Configuration/Activation/type[type:IUsedService].
        /// </summary>
        /// <param name="serviceIdentifier">
        /// The service identifier is the string used to find the service in the ServiceActivation.
        /// </param>
        /// <param name="usedServiceType">
        /// The used Service Type use must match to the one previously registered.
        /// </param>
        /// <param name="memberName">
        /// The service identifier of the service being registered as being used.
        /// </param>
        /// <param name="memberAlias">
        /// The alias name to be used.
        /// If alias was already registered for the svcId and uses ssvcType,
        /// it will throw UsedServiceAlreadyRegistered as well
        /// </param>
        void AddUsedService(string serviceIdentifier, string usedServiceType, string memberName, string memberAlias = null);

        /// <summary>
        /// Adds a new type of service used by this service as a used service.
        /// The service type must be accredited in the Need4 file Tank/XStore/Configuration/Activation/type[type:IUsedService].
        /// </summary>
        /// <param name="serviceIdentifier">
        /// The service identifier is the string used to find the service in the ServiceActivation
        /// </param>
        /// <param name="usedServiceType">
        /// The service type identifies the role of the service being used, this should be defined in the Need4 file Tank/XStore/Configuration/Activation/type[type:IUsedService]
        /// </param>
        /// <param name="memberName">
        /// The service identifier of the service being registered as being used.
        /// </param>
        /// <param name="memberAlias">
        /// The alias for usedServiceType
        /// Tt will force set alias even if already exist
        /// </param>
        void AddOrUpdateUsedService(string serviceIdentifier, string usedServiceType, string memberName, string memberAlias);
       
        /// <summary>
        /// Remove a member of a service from the list of used services recorded in the servicesActivation.
        /// This change is not applied to the memory, it is only saved to the file.
        /// </summary>
        /// <param name="serviceIdentifier">
        /// The service identifier is the string used to find the service in the ServiceActivation
        /// </param>
        /// <param name="usedServiceType">
        /// The service type identifies the role of the service being used, this should be defined
        /// in the Need4 file Tank/XStore/Configuration/Activation/type[type:IUsedService]
        /// </param>
        /// <param name="memberName">
        /// The service identifier of the service being registered as being used.
        /// </param>
        void RemoveUsedService(string serviceIdentifier, string usedServiceType, string memberName);

        /// <summary>
        /// Create a new service xml in np6integrator memory and sticks asigning the specified
        /// attribute values. Also it validates if the attribute value are appropiate with the AttributeDefinitions
        /// </summary>
        /// <param name="type">service type</param>
        /// <param name="name">service name</param>
        /// <param name="startonload">flag for starting on load</param>
        /// <param name="quitOnFail">flag for quit on failing</param>
        /// <param name="classname">class name, optional</param>
        /// <param name="xElement">element xml pre existing, optional</param>
        void CreateService(string type, string name, bool startonload, bool quitOnFail, string classname = null, XElement xElement = null);

        /// <summary>
        /// The get service.
        /// </summary>
        /// <param name="serviceIdentifier">
        /// The service identifier.
        /// </param>
        /// <returns>
        /// The System.Collections.Generic.KeyValuePair`2[T -> System.String][T -> System.Xml.Linq.XElement].
        /// </returns>
        KeyValuePair<string, XElement> GetService(string serviceIdentifier);

        /// <summary>
        /// The get services.
        /// </summary>
        /// <param name="serviceType">
        /// The service type.
        /// </param>
        /// <param name="serviceName">
        /// The service name.
        /// </param>
        /// <param name="className">
        /// The class name.
        /// </param>
        /// <returns>
        /// The System.Collections.Generic.IEnumerable`1[T -> System.String].
        /// </returns>
        IEnumerable<string> GetServices(string serviceType, string serviceName, string className);

        /// <summary>
        /// The get service adaptors.
        /// </summary>
        /// <param name="serviceIdentifier">
        /// The service identifier.
        /// </param>
        /// <param name="fallback">
        /// The fallback.
        /// </param>
        /// <param name="startOnLoadFilter">
        /// The on load filter.
        /// </param>
        /// <returns>
        /// The System.Collections.Generic.List`1[T -> System.String].
        /// </returns>
        List<string> GetServiceAdaptors(string serviceIdentifier, List<string> fallback = null, bool? startOnLoadFilter = null);

        /// <summary>
        /// Retrieves the configuration specified service adaptor as an XElement getting the matchs depending in the argument filter
        /// </summary>
        /// <param name="serviceIdentifier">
        /// The service identifier is the string used to find the service in the ServiceActivation
        /// </param>
        /// <param name="adaptorName">
        /// Name of the adaptor to search for. If empty all adaptors are retrieved
        /// </param>
        /// <param name="fallback">
        /// Return this configuration if no configuration was found
        /// </param>
        /// <param name="startOnLoadFilter">
        /// The on load filter.
        /// </param>
        /// <returns>
        /// Configuration of specified service adaptor as an XElement.
        /// </returns>
        XElement GetServiceAdaptorNode(
            string serviceIdentifier, 
            string adaptorName, 
            XElement fallback = null, 
            bool? startOnLoadFilter = null);

        /// <summary>
        /// Add configuration of a service adaptor using an XElement. This only changes in memory, it does not change in
        /// file.
        /// </summary>
        /// <param name="serviceIdentifier">
        /// The service identifier is the string used to find the service in the Service Activation file.
        /// </param>
        /// <param name="adaptorNode">
        /// Node (XElement) containing the Service Adaptor
        /// </param>
        void AddServiceAdaptor(string serviceIdentifier, XElement adaptorNode);

        /// <summary>
        /// Removes a service adaptor from a service You must save the Service Activation for changes to take place.
        /// </summary>
        /// <param name="serviceIdentifier">The service identifier is the string used to find the service in the Service Activation file.</param>
        /// <param name="adaptorName">The name of service adaptor to be removed.</param>
        void RemoveServiceAdaptorNode(string serviceIdentifier, string adaptorName);

        /// <summary>
        /// Add a PosDb key to the creator time list.
        /// </summary>
        /// <param name="key">
        /// The pos db key.
        /// </param>
        void AddToModifiedPosDb(string key);

        /// <summary>
        /// Retrieves parameters in a given production section (ex. Services/Production) or any of its childs by the supplied parameter name, value and type.
        /// </summary>
        /// <param name="productionSectionName">Name of the production section or a subsection</param>
        /// <param name="paramName">Name of the parameter </param>
        /// <param name="paramValue">Value of the parameter.</param>
        /// <returns>Enumerable of all config nodes found with the parameter name, value and type.</returns>
        IEnumerable<XElement> GetProductionSectionParameters(string productionSectionName, string paramName = null, string paramValue = null);

        /// <summary>
        /// Add an id, name, and short name to name table queue. To be used for dynamic property names and short names.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="shortName">
        /// The short name.
        /// </param>
        void AddNameTableQueue(string id, string name, string shortName);

        /// <summary>
        /// Retrieves parameter value from a specified service configuration file using a specified amount of assignments and builds a directory object containing the parameters assigned.
        /// </summary>
        /// <param name="serviceIdentifier">Name of the service section in the configuration file.</param>
        /// <param name="configurationName">Name of the configuration file.</param>
        /// <param name="sectionName">Name of the section.</param>
        /// <param name="paramName">Name of the parameter.</param>
        /// <param name="fallback">Value of the fall back.</param>
        /// <returns>Dictionary containing parameters for requested sections.</returns>
        string GetConfigurationParamFromServiceConfigFile(
            string serviceIdentifier,
            string configurationName,
            string sectionName,
            string paramName,
            string fallback);

        /// <summary>
        /// The get configuration param from service config file using section comparer.
        /// </summary>
        /// <param name="serviceIdentifier">
        /// The service identifier.
        /// </param>
        /// <param name="configurationName">
        /// The configuration name.
        /// </param>
        /// <param name="sectionName">
        /// The section name.
        /// </param>
        /// <param name="paramName">
        /// The param name.
        /// </param>
        /// <param name="fallback">
        /// The fallback.
        /// </param>
        /// <param name="sectionComparer">
        /// The section comparer.
        /// </param>
        /// <returns>
        /// The System.String.
        /// </returns>
        string GetConfigurationParamFromServiceConfigFileUsingSectionComparer(
            string serviceIdentifier,
            string configurationName,
            string sectionName,
            string paramName,
            string fallback,
            StringComparer sectionComparer = null);
    }
}
