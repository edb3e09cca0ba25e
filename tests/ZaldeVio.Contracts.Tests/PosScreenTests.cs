using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using ZaldeVio.Contracts.Pos.Enumerations;
using ZaldeVio.Contracts.Pos.Models.Screens;
using ZaldeVio.Drivers.Pos.Ui;
using ZaldeVio.Drivers.Pos.Ui.Communicator;
using Db = ZaldeVio.Contracts.ScreenDb.Model;
using Screen = ZaldeVio.Contracts.Pos.Models.Screens.Screen;

namespace ZaldeVio.Contracts.Tests
{
    public class PosScreenTests
    {
        // A screen built from the screen database keeps one button per position (the later one), lists no button
        // beyond its layout's last position, and takes the timeout only when the stored screen enables it.
        [Fact]
        public void ScreenFromScreenDbKeepsTheLastButtonPerPositionWithinTheLayout()
        {
            var stored = new Db.Screen { Number = 10, Type = 1001, Timeout = false };
            stored.Buttons.Add(new Db.Button { Number = 5, Text = "Fries" });
            stored.Buttons.Add(new Db.Button { Number = 5, Text = "Large fries" });
            stored.Buttons.Add(new Db.Button { Number = 60, Text = "Hidden" });

            var screen = new Screen(stored, TimeSpan.FromSeconds(30));

            Assert.Equal("Large fries", screen.ValidVisibleButtons.Single().Text);
            Assert.Null(screen.Timeout);
        }

        private class Recorder : IPosServiceCommunicator
        {
            public readonly List<KeyValuePair<string, object>> Commands = new List<KeyValuePair<string, object>>();
            public void Initialize(string nodeName, string logicalName, string hostAddress, int portNumber, string httpPrefix) { }
            public Task<T> EnqueueCommand<T>(string commandName, object parameters = null)
            {
                Commands.Add(new KeyValuePair<string, object>(commandName, parameters));
                return Task.FromResult(default(T));
            }
            public Task<T> SendExpressCommand<T>(string commandName, object parameters = null) => EnqueueCommand<T>(commandName, parameters);
        }

        // 100 turns NP6's pos status words into the Pos contract's Status for the SetStatus command.
        [Fact]
        public void NpGuiSharpQueuesTheNp6PosStatusAsTheContractsStatus()
        {
            var pos = new Recorder();
            new NpGuiSharp(pos).SetPosStatus("oper");
            new NpGuiSharp(pos).SetPosStatus("operblk");

            Assert.Equal(new[] { "SetStatus", "SetStatus" }, pos.Commands.Select(c => c.Key));
            Assert.Equal(new object[] { Status.OperatorLogged, Status.OperatorTimeBlocked },
                pos.Commands.Select(c => c.Value.GetType().GetProperty("Status").GetValue(c.Value)));
        }

        // NP6's button property string "v|2,h|3" sets the button's column and row span.
        [Fact]
        public void NpGuiSharpAppliesTheButtonSpansOfThePropertyString()
        {
            var pos = new Recorder();
            new NpGuiSharp(pos).ChangeScreenButton(5, "100", "v|2,h|3");

            var button = (ScreenButtonProperties)pos.Commands.Single().Value.GetType().GetProperty("Button").GetValue(pos.Commands.Single().Value);
            Assert.Equal(new[] { 2, 3 }, new[] { button.ColSpan, button.RowSpan });
        }
    }
}
