/*
 * Decides whether a named service should get a cashless node by reading its attributes from the
 * imported integrator plugin. A service qualifies only when its startonload attribute is exactly
 * "true", it has non-empty type and name attributes, and its type is "pos" in any letter case. The
 * checks are joined with &&, so the first failing check stops the rest.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework;

namespace ZaldeVio.Extension.Np6Integrator.Cashless30
{
    public interface IPosExtensionStartupRules
    {
        bool Run(string posService);
    }

    [Export(typeof(IPosExtensionStartupRules))]
    public class PosExtensionStartupRules : IPosExtensionStartupRules
    {
        [Import]
        public INp6IntegratorPlugin Instance;

        private const StringComparison IgnoreCase = StringComparison.InvariantCultureIgnoreCase;
        private const string PosHtmlConfigSection = "OperationMode";
        private const string PosHtmlUiKey = "isHtmlUi";

        public bool Run(string posService)
        {
            // For example, a service with startonload="True" fails at the first check, because
            // that comparison is case-sensitive, and its attributes are not read further.
            return IsToStartOnLoad(posService) && HasTypeAndNameAttributes(posService) && IsPosType(posService);
        }

        private bool IsToStartOnLoad(string posService)
        {
            const string StartOnLoadKey = "startonload";
            // A missing attribute falls back to "false", so the service is not started.
            return Instance.GetServiceAttributes(posService, StartOnLoadKey, "false")
                .Equals("true");
        }

        private bool IsPosType(string posService)
        {
            const string TypeKey = "type";
            // A missing type yields "", which never matches "pos".
            return Instance.GetServiceAttributes(posService, TypeKey, "")
                .Equals("pos", IgnoreCase);
        }

        private bool HasTypeAndNameAttributes(string posService)
        {
            return HasServiceAttribute(posService, "type") && HasServiceAttribute(posService, "name");
        }

        private bool HasServiceAttribute(string serviceIdentifier, string attributeName)
        {
            // The service is looked up again for each attribute checked, so checking type and name
            // means two lookups.
            KeyValuePair<string, XElement> ks = Instance.GetService(serviceIdentifier);

            // A service with no element, no attribute, or an attribute whose value is empty counts
            // as not having it.
            return ks.Value != null 
                && ks.Value.HasAttribute(attributeName) 
                && !String.IsNullOrEmpty(ks.Value.Attribute(attributeName).Value);
        }

    }
}
