/*
 * Declares the Register configuration section with two string parameters: Number, defaulting to
 * "0", and IPAddress, which has its own default.
 */
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugin.US.Cashless30
{
    public class Config : ConfigurationSectionHolder
    {
        public readonly StringParameter Number;
        public readonly StringParameter IPAddress;

        public Config() : base("Register", "Register Configs for this instance")
        {
            Number = new StringParameter("Number", "Number") {DefaultValue = "0"};
            IPAddress = new StringParameter("IPAddress", "IPAddress") {DefaultValue = "10.0.0.1"};
        }
    }
}
