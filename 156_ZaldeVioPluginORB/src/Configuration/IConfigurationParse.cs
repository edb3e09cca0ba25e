using ZaldeVio.Plugin.ORB.Configuration.ViewModel;

namespace ZaldeVio.Plugin.ORB.Configuration
{
    public interface IConfigurationParse
    {
        ConfigurationViewModel ParseConfig();
    }
}
