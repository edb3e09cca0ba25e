/*
 * Exposes two named message commands, IsDataTypeSuported and GenerateReport, which answer through
 * the data provider manager. The constructor pairs each name with its handler in Commands.
 * OnStarting registers every pair on the plugin instance, and OnStopping unregisters the same
 * pairs. Each handler returns 0 on success and puts its text result in response.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Xml.Linq;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.DataProvider;

namespace ZaldeVio.Plugin.Np6Integrator
{
    [Export(typeof (INp6IntegratorExtension))]
    internal class XmlRpcExtension : Np6IntegratorExtensionBase 
    {
        #region Imports

        [Import]
        internal IDataProviderManager DataProviderManager { get; set; }

        #endregion

        #region Fields
        
        /// <summary>
        /// Keeping the pairs in one list means registration and unregistration use identical names
        /// and handlers.
        /// </summary>
        internal readonly IList<KeyValuePair<string, ZaldeVioCommand>> Commands; 

        #endregion

        #region Constructors

        public XmlRpcExtension()
        {
            Commands = new List<KeyValuePair<string, ZaldeVioCommand>>
                {
                    new KeyValuePair<string, ZaldeVioCommand>("IsDataTypeSuported", IsDataTypeSuported),
                    new KeyValuePair<string, ZaldeVioCommand>("GenerateReport", GenerateReport)
                };
        }

        #endregion

        #region Methods

        private int IsDataTypeSuported(XElement zaldeviomessage, out string response)
        {
            var dataType = zaldeviomessage.GetMessageParameter("dataType");

            // The bool is rendered as lowercase "true" or "false", and the handler always returns
            // 0.
            response = DataProviderManager.IsDataTypeSupported(dataType).ToString().ToLower();
            return 0;
        }

        private int GenerateReport(XElement zaldeviomessage, out string response)
        {
            var token = zaldeviomessage.GetMessageParameter("token");

            var parameters = new Dictionary<string, object>();

            // Every Parameter element at any depth adds its name and value attributes. A repeated
            // name makes Dictionary.Add throw ArgumentException, which is not caught here.
            zaldeviomessage.Descendants("Parameter").Each(parameter => parameters.Add(parameter.GetAttribute("name"), parameter.GetAttribute("value")));

            try
            {
                response = DataProviderManager.Generate(token, parameters);
                return 0;
            }
            catch (DataProviderNotFoundException ex)
            {
                response = ex.Message;
                // A missing data provider returns code 12 with the exception message as the
                // response; other exceptions propagate.
                return 12;
            }
        }

        public override void OnStarting(INp6IntegratorPlugin instance)
        {
            Commands.ForEach(cmd => instance.RegisterZaldeVioCommand(cmd.Key, cmd.Value));
        }

        public override void OnStopping(INp6IntegratorPlugin instance)
        {
            Commands.ForEach(cmd => instance.UnregisterZaldeVioCommand(cmd.Key, cmd.Value));
        }

        #endregion
    }
}
