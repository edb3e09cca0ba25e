using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Microkernel;
using Xunit;

namespace ZaldeVio.Microkernel.Tests
{
    public class SystemPropertiesTests
    {
        [Fact]
        public void Arguments_override_the_defaults_and_only_the_D_form_counts()
        {
            var properties = new SystemProperties();
            properties.SetMany(DefaultSystemProperties.DefaultProperties);

            properties.AddFromArguments(new[] { "-DHttpPort=9001", "-DInstanceName=dev=1", "-DNoValue", "-CSection,Param=Value", "HttpPrefix=x" });

            Assert.Equal(9001, properties.Get<int>(DefaultSystemProperties.HttpPort));
            Assert.Equal("dev=1", properties.Get(DefaultSystemProperties.InstanceName));
            Assert.Equal("zaldevio", properties.Get(DefaultSystemProperties.HttpPrefix));
            Assert.Null(properties.Get("NoValue"));
            Assert.Null(properties.Get("Section,Param"));
        }
    }
}
