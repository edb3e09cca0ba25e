using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using ZaldeVio.Contracts.PosContracts.CheckoutCoupon;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework.InternalServices;

namespace ZaldeVio.Plugin.Np6Integrator
{
    /// <summary>
    /// Loaded only when the CheckoutCouponServer plugin is required and present.
    /// </summary>
    [Export(typeof(INp6IntegratorExtension))]
    [RequirePlugin("CheckoutCouponServer")]
    [Np6MinimunVersion("23.6.0.0")]
    public class CheckoutCouponExtension : Np6IntegratorExtensionBase
    {
        #region Constants

        private const string GenerateCheckoutCouponCommandName = "GenerateCheckoutCoupon";
        private const string GetCheckoutCouponCommandName = "GetCheckoutCoupon";
        private const string RedeemCheckoutCouponCommandName = "RedeemCheckoutCoupon";
        private const string ValidateCheckoutCouponCommandName = "ValidateCheckoutCoupon";
        private const string CancelCheckoutCouponCommandName = "CancelCheckoutCoupon";

        #endregion

        #region Dependencies

        private readonly ICheckoutCouponServer _checkoutCouponServer;
        private readonly IMicrokernel _microkernel;

        #endregion

        #region Constructors

        [ImportingConstructor]
        public CheckoutCouponExtension(ICheckoutCouponServer checkoutCouponServer, IMicrokernel microkernel)
        {
            if (checkoutCouponServer == null) 
                throw new ArgumentNullException("checkoutCouponServer");

            if (microkernel == null)
                throw new ArgumentNullException("microkernel");

            _checkoutCouponServer = checkoutCouponServer;
            _microkernel = microkernel;
        }

        #endregion

        #region Commands

        private int GenerateCheckoutCoupon(XElement element, out string response)
        {
            try
            {
                // Any missing parameter or unparsable number or bool throws inside the try and is
                // returned as a Fail response.
                var parameters = new GenerateCheckoutCouponRequest
                {
                    StoreId = int.Parse(GetParameterValue(element, "storeId")),
                    PosId = int.Parse(GetParameterValue(element, "posId")),
                    OrderKey = GetParameterValue(element, "orderKey"),
                    PromotionId = int.Parse(GetParameterValue(element, "promotionId")),
                    StartDays = int.Parse(GetParameterValue(element, "startDays")),
                    ExpirationDays = int.Parse(GetParameterValue(element, "expirationDays")),
                    RedemptionLimit = int.Parse(GetParameterValue(element, "redemptionLimit")),
                    AnyStore = bool.Parse(GetParameterValue(element, "anyStore")),
                    BusinessDay = int.Parse(GetParameterValue(element, "businessDay")),
                    LanguageCode = GetParameterValue(element, "languageCode")
                };

                var checkoutCouponData = _checkoutCouponServer.GenerateCheckoutCoupon(parameters);
                response = CreateSuccessResponse(ToXElement(checkoutCouponData));
            }
            catch (Exception exception)
            {
                response = CreateFailResponse(exception);
            }

            return (int)ZaldeVioProcessingResult.Processed;
        }

        private int GetCheckoutCoupon(XElement element, out string response)
        {
            // Read outside the try: a missing "code" parameter throws out of the handler instead
            // of producing a Fail response.
            var code = GetParameterValue(element, "code");

            try
            {
                var checkoutCouponData = _checkoutCouponServer.GetCheckoutCoupon(code);
                response = CreateSuccessResponse(ToXElement(checkoutCouponData));
            }
            catch (Exception exception)
            {
                response = CreateFailResponse(exception);
            }

            return (int)ZaldeVioProcessingResult.Processed;
        }

        private int RedeemCheckoutCoupon(XElement element, out string response)
        {
            var code = GetParameterValue(element, "code");
            // Convert.ToInt32 also sits outside the try; a bad storeId escapes the handler.
            var storeId = Convert.ToInt32(GetParameterValue(element, "storeId"));

            try
            {
                var checkoutCouponData = _checkoutCouponServer.RedeemCheckoutCoupon(code, storeId);
                response = CreateSuccessResponse(ToXElement(checkoutCouponData));
            }
            catch (Exception exception)
            {
                response = CreateFailResponse(exception);
            }

            return (int)ZaldeVioProcessingResult.Processed;
        }

        private int ValidateCheckoutCoupon(XElement element, out string response)
        {
            var code = GetParameterValue(element, "code");
            var storeId = Convert.ToInt32(GetParameterValue(element, "storeId"));

            try
            {
                var checkoutCouponData = _checkoutCouponServer.ValidateCheckoutCoupon(code, storeId);
                response = CreateSuccessResponse(ToXElement(checkoutCouponData));
            }
            catch (Exception exception)
            {
                response = CreateFailResponse(exception);
            }

            return (int)ZaldeVioProcessingResult.Processed;
        }

        private int CancelCheckoutCoupon(XElement zaldeviomessage, out string response)
        {
            // This command reads the "codes" parameter, not "code".
            var code = GetParameterValue(zaldeviomessage, "codes");

            try
            {
                _checkoutCouponServer.CancelCheckoutCoupon(code);

                response = CreateSuccessResponse();
            }
            catch (Exception exception)
            {
                response = CreateFailResponse(exception);
            }

            return (int)ZaldeVioProcessingResult.Processed;
        }
        #endregion

        #region Helpers
        private static XElement ToXElement(CheckoutCouponData data)
        {
            using (var stringWriter = new StringWriter())
            {
                var serializer = new XmlSerializer(typeof(CheckoutCouponData));
                serializer.Serialize(stringWriter, data);
                return XElement.Parse(stringWriter.ToString());
            }
        }

        private static string GetParameterValue(XContainer element, string parameterName)
        {
            // Throws if the parameter is absent or any Parameter element lacks a name or value
            // attribute.
            return element.Descendants("Parameter").First(c => c.Attribute("name").Value == parameterName)
                .Attribute("value").Value;
        }

        private static string CreateSuccessResponse(XNode response = null)
        {
            var element = new XElement("CheckoutCouponResponse", new XElement("Result", "Success"));

            if (response != null)
                element.Add(new XElement("Response", response));

            return element.ToString();
        }

        private static string CreateFailResponse(Exception ex)
        {
            var element = new XElement("CheckoutCouponResponse", new XElement("Result", "Fail"));

            // Cause is the exception type name with "Exception" removed, e.g.
            // ArgumentNullException gives "ArgumentNull".
            string cause = ex.GetType().Name.Replace("Exception", "");
            element.Add(new XElement("ErrorCause", cause));
            element.Add(new XElement("ErrorMessage", ex.Message));

            return element.ToString();
        }
        #endregion

        private void LoadPlugin(INp6IntegratorPlugin instance)
        {
            // The server plugin is added only when a WAY service exists and Promotion isEnabled is
            // exactly "true".
            var wayService = instance.GetServices("WAY").FirstOrDefault();
            if (wayService == null)
            {
                return;
            }
            
            var promotionEnabled = instance.GetConfigurationParam("Store.wide", "Promotion", "isEnabled");
            if (promotionEnabled != "true")
            {
                return;
            }

            _microkernel.AddPluginOnTopology("ZaldeVio.Plugin.CheckoutCouponServer.dll", null, false, true);
        }

        #region INp6IntegratorExtension implementation
        public override void OnStarting(INp6IntegratorPlugin instance)
        {
            // Commands are registered even when LoadPlugin added nothing.
            LoadPlugin(instance);
            instance.RegisterZaldeVioCommand(GenerateCheckoutCouponCommandName, GenerateCheckoutCoupon);
            instance.RegisterZaldeVioCommand(GetCheckoutCouponCommandName, GetCheckoutCoupon);
            instance.RegisterZaldeVioCommand(RedeemCheckoutCouponCommandName, RedeemCheckoutCoupon);
            instance.RegisterZaldeVioCommand(ValidateCheckoutCouponCommandName, ValidateCheckoutCoupon);
            instance.RegisterZaldeVioCommand(CancelCheckoutCouponCommandName, CancelCheckoutCoupon);
        }

        public override void OnStopping(INp6IntegratorPlugin instance)
        {
            // Unregister uses the same name and handler pairs as registration in OnStarting.
            instance.UnregisterZaldeVioCommand(GenerateCheckoutCouponCommandName, GenerateCheckoutCoupon);
            instance.UnregisterZaldeVioCommand(GetCheckoutCouponCommandName, GetCheckoutCoupon);
            instance.UnregisterZaldeVioCommand(RedeemCheckoutCouponCommandName, RedeemCheckoutCoupon);
            instance.UnregisterZaldeVioCommand(ValidateCheckoutCouponCommandName, ValidateCheckoutCoupon);
            instance.UnregisterZaldeVioCommand(CancelCheckoutCouponCommandName, CancelCheckoutCoupon);
        }

        #endregion
    }
}
