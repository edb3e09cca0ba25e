using BribeRix.Provisioning.Windows.UI.Common;
using Xunit;

namespace Provisioning.Tests
{
    public class CommandLineTests
    {
        [Theory]
        [InlineData(Mode.Normal, 0, new string[0])]
        [InlineData(Mode.Restage, 0, new[] { "/restage", "p.xml" })]
        [InlineData(Mode.Automatic, 0, new[] { "/auto", "p.xml" })]
        [InlineData(Mode.AutoResume, 3, new[] { "/auto", "p.xml", "/resume", "3" })]
        [InlineData(Mode.Open, 0, new[] { "/OPEN", "p.xml" })]
        [InlineData(Mode.OpenResume, 4, new[] { "/open", "p.xml", "/resume", "4" })]
        public void Parse_GivesTheMode(Mode mode, int order, string[] args)
        {
            var result = CommandLine.Parse(args);

            Assert.True(result.Success, result.ErrorMessage);
            Assert.Equal(mode, result.Data.Mode);
            Assert.Equal(order, result.Data.OrderNumber);
        }

        [Theory]
        [InlineData("/restage")]
        [InlineData("/auto")]
        [InlineData("/open", "p.xml", "/resume")]
        [InlineData("/unknown")]
        public void Parse_RejectsIncompleteOrUnknownArguments(params string[] args)
        {
            Assert.False(CommandLine.Parse(args).Success);
        }
    }
}
