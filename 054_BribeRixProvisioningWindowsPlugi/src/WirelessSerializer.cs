/*
 * Saves a Wireless profile through the shared XML serializer. It first clones the profile and,
 * when the key was edited, encrypts the key in the clone only. The live profile therefore keeps
 * the plaintext key for further editing and scripting.
 */
using System;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Windows.Shared.PowerShell;
using BribeRix.Provisioning.Windows.Shared.Serializer;

namespace BribeRix.Provisioning.Windows.Plugins.Wireless
{
    public class WirelessSerializer : Shared.Serializer.Serializer
    {
        public WirelessSerializer()
            : base(typeof(Xml.Wireless))
        {
        }

        public override Result<string> Serialize(object profile)
        {
            var wireless = profile as Xml.Wireless;

            if (wireless == null)
            {
                // Any other type, including null, is rejected because the cast yields null.
                throw new ArgumentException("Wireless plugin was passed something other than a Wireless XML object.");
            }

            // The clone does not carry WirelessNetworkKeyChanged, which is excluded from XML
            // anyway.
            var clonedWireless = wireless.DeepClone();

            if (wireless.WirelessNetworkKeyChanged)
            {
                clonedWireless.WirelessNetworkKey = EncryptionUtility.Encrypt(wireless.WirelessNetworkKey);
            }

            return base.Serialize(clonedWireless);
        }
    }
}
