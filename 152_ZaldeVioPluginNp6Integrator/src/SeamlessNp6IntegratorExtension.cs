/*
 * Relays NP6 notices of a changed restaurant business day onto the message hub. The command is
 * registered only when a WAY service is set to start on load, and the same flag decides whether
 * OnStopping unregisters it.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts.Messages;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Plugin.Np6Integrator
{
    [Export(typeof(INp6IntegratorExtension))]
    public class SeamlessNp6IntegratorExtension : Np6IntegratorExtensionBase
    {
        #region Fields
        private bool _isWayRunning;

        private const string RestaurantBusinessDayModified = "RestaurantBusinessDayModified";
        private const string Success = "success";
        #endregion

        #region Imports

        [Import]
        internal IMessageHub MessageHub { get; set; }
        
        #endregion

        #region Commands
        
        /// <summary>
        /// Needs a "businessday" parameter in yyyyMMdd form. A blank or unparsable value returns
        /// InvalidParameter with an empty response.
        /// </summary>
        private int RegisterBusinessDayModified(XElement element, out string response)
        {
            response = string.Empty;

            string businessDayString = ExtensionsUtils.GetMessageParameter(element, "businessday");
            if (string.IsNullOrWhiteSpace(businessDayString))
            {
                return (int)ResultCode.InvalidParameter;
            }

            DateTime businessDay;
            // The exact format needs eight digits: year, month, day. A null provider means the
            // current culture is used.
            if (!DateTime.TryParseExact(businessDayString, "yyyyMMdd", null, DateTimeStyles.None, out businessDay))
            {
                return (int)ResultCode.InvalidParameter;
            }

            // The state is optional; a missing or blank state becomes an empty string.
            string businessDayState = ExtensionsUtils.GetMessageParameter(element, "state");
            var state = string.Empty;
            if (!string.IsNullOrWhiteSpace(businessDayState))
            {
                state = businessDayState;
            }

            var message = new RestaurantBusinessDayModifiedMessage(businessDay, state);
            // The publish call is not awaited, and the success response is set right after it.
            MessageHub.PublishAsync(message);
                
            response = Success;
            return (int)ResultCode.Ok;
        }        

        #endregion

        #region Components
        
        public override void OnStarting(INp6IntegratorPlugin instance)
        {
            // True when any WAY service has startonload set to "true", ignoring case. A missing
            // attribute counts as "false".
            _isWayRunning =
                instance.GetServices("WAY")
                    .Any(c => instance
                        .GetServiceAttributes(c, "startonload", "false")
                        .Equals("true", StringComparison.CurrentCultureIgnoreCase));

            if (_isWayRunning)
            {
                instance.RegisterZaldeVioCommand(RestaurantBusinessDayModified, RegisterBusinessDayModified);
            }
        }

        public override void OnStopping(INp6IntegratorPlugin instance)
        {
            // Reuses the flag from startup, so only a command that was registered gets
            // unregistered.
            if (_isWayRunning)
            {
                instance.UnregisterZaldeVioCommand(RestaurantBusinessDayModified, RegisterBusinessDayModified);
            }
        }

        #endregion
        
        
    }
}
