using System.Drawing;
using System.Linq;
using Xunit;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Exceptions;

namespace ZaldeVio.Framework.Tests
{
    public class ConfigurationTests
    {
        private sealed class ServerSection : ConfigurationSectionHolder
        {
            public readonly IntParameter Port = new IntParameter("Port", "Listening port") { MinValue = 1, MaxValue = 65535, DefaultValue = 8123 };
            public readonly StringParameter Prefix = new StringParameter("Prefix", "Url prefix") { DefaultValue = "zaldevio" };
            public readonly BooleanParameter Enabled = new BooleanParameter("Enabled", "Switch");
            public readonly RetrySection Retry = new RetrySection();

            public ServerSection() : base("Server", "Server settings") { }
        }

        private sealed class RetrySection : ConfigurationSectionHolder
        {
            public readonly IntParameter Count = new IntParameter("Count", "Retries") { DefaultValue = 3 };

            public RetrySection() : base("Retry", "Retry settings") { }
        }

        [Fact]
        public void Configure_takes_stored_values_by_name_and_keeps_defaults_for_the_rest()
        {
            var holder = new ServerSection();
            var stored = holder.InternalSection.Clone();
            stored.Get("Port").ValueString = "9000";
            stored.Get("Enabled").ValueString = "true";
            stored.Get("Prefix").ValueString = "zaldevio";
            stored.SubSections.Single().Get("Count").ValueString = "5";
            SectionChangedEventArgs raised = null;
            holder.SectionChanged += (sender, args) => raised = args;

            Assert.True(holder.InternalSection.Configure(stored));

            Assert.Equal(9000, holder.Port.Value);
            Assert.True(holder.Enabled.Value);
            Assert.Equal(5, holder.Retry.Count.Value);
            // A stored value equal to the default is not copied, so the parameter keeps falling
            // back to its default.
            Assert.Null(holder.Prefix.ValueString);
            Assert.Equal("zaldevio", holder.Prefix.Value);
            Assert.Equal(new[] { "Enabled", "Port" }, raised.Parameters.Select(p => p.Name).OrderBy(n => n));
            Assert.False(holder.InternalSection.Configure(stored));
        }

        [Fact]
        public void Values_outside_the_parameter_rules_are_refused_and_leave_the_old_value()
        {
            var port = new IntParameter("Port", "Listening port") { MinValue = 1, MaxValue = 65535 };
            // The first minimum becomes the default when none is set.
            Assert.Equal(1, port.Value);
            port.Value = 80;

            Assert.Throws<InvalidParameterValueException>(() => port.ValueString = "70000");
            Assert.Throws<InvalidParameterValueException>(() => port.ValueString = "eighty");
            Assert.Equal(80, port.Value);

            var mode = new StringParameter("Mode", "Mode") { AllowedValues = new[] { "A", "B" } };
            Assert.Throws<InvalidParameterValueException>(() => mode.DefaultValueString = "C");
            mode.Value = "B";
            Assert.Equal("B", mode.Value);
        }

        [Fact]
        public void ValueChanged_fires_when_the_effective_value_changes()
        {
            var port = new IntParameter("Port", "Listening port") { DefaultValue = 8123 };
            var changes = 0;
            int oldValue = 0, newValue = 0;
            port.ValueChanged += (sender, args) => { changes++; oldValue = args.OldValue; newValue = args.NewValue; };

            port.ValueString = "8123";
            Assert.Equal(0, changes);
            port.Value = 9000;
            Assert.Equal(1, changes);
            Assert.Equal(8123, oldValue);
            Assert.Equal(9000, newValue);
            // Clearing the value falls back to the default, which is a change as well.
            port.ValueString = null;
            Assert.Equal(2, changes);
            Assert.Equal(8123, port.Value);
        }

        [Fact]
        public void A_colour_read_once_gives_the_values_set_after_it()
        {
            var colour = new ColorParameter("Back", "Background") { DefaultValueString = "Red" };
            Assert.Equal(Color.Red.ToArgb(), colour.Value.ToArgb());
            colour.Value = Color.Blue;
            Assert.Equal(Color.Blue.ToArgb(), colour.Value.ToArgb());
            // A stored value copied in by Configure arrives as a string.
            colour.ValueString = "#00FF00";
            Assert.Equal(Color.Lime.ToArgb(), colour.Value.ToArgb());
        }
    }
}
