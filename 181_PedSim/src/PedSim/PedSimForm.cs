using System;
using System.IO;
using System.Windows.Forms;

namespace PedSim
{
    /// <summary>
    /// Main window: holds the PED state that PrimaryCommands answers from, lets the operator set
    /// its flags, and shows the gift card's balance.
    /// </summary>
    public class PedSimForm : Form
    {
        public const int PedPort = 5015;

        private readonly PedStatus status = new PedStatus();
        private readonly object lockObject = new object();
        private readonly TextBox tbGiftCardValue = new TextBox();
        private readonly PrimaryCommands commands;
        private int nextTop = 10;

        public PedSimForm(string pedParamFileName)
        {
            Text = "PED Simulator";
            Width = 320;
            Height = 360;

            PedParameters pedParams = new PedParameters();
            if (File.Exists(pedParamFileName))
            {
                pedParams.Read(pedParamFileName);
            }

            AddFlag("Approval mode", status.ApprovalMode, v => status.ApprovalMode = v);
            AddFlag("Device busy", status.DeviceBusy, v => status.DeviceBusy = v);
            AddFlag("Partial payment", status.PartialPayment, v => status.PartialPayment = v);
            AddFlag("Duplicate swipe", status.DuplicateSwipe, v => status.DuplicateSwipe = v);
            AddFlag("Pay with Arch card", status.PayWithArchCard, v => status.PayWithArchCard = v);
            AddFlag("Update available", status.UpdateAvailable, v => status.UpdateAvailable = v);
            AddFlag("Customer cancels", status.UserCancel, v => status.UserCancel = v);

            Label giftLabel = new Label { Text = "Arch card balance" };
            giftLabel.SetBounds(10, nextTop + 4, 120, 20);
            tbGiftCardValue.SetBounds(135, nextTop, 80, 20);
            tbGiftCardValue.ReadOnly = true;
            tbGiftCardValue.Text = "0";
            Button reset = new Button { Text = "Reset" };
            reset.SetBounds(220, nextTop - 2, 70, 24);
            Controls.Add(giftLabel);
            Controls.Add(tbGiftCardValue);
            Controls.Add(reset);

            commands = new PrimaryCommands(PedPort, pedParams, status, pedParamFileName, lockObject, tbGiftCardValue);
            reset.Click += (s, e) => { lock (lockObject) { commands.ResetArchCard(); } tbGiftCardValue.Text = "0"; };

            Label listening = new Label { Text = "Listening on " + commands.LocalIPAddress + ":" + PedPort };
            listening.SetBounds(10, nextTop + 35, 280, 20);
            Controls.Add(listening);

            FormClosed += (s, e) => commands.KeepListening = false;
        }

        private void AddFlag(string text, bool value, Action<bool> set)
        {
            CheckBox box = new CheckBox { Text = text, Checked = value };
            box.SetBounds(10, nextTop, 280, 22);
            box.CheckedChanged += (s, e) => { lock (lockObject) { set(box.Checked); } };
            Controls.Add(box);
            nextTop += 28;
        }
    }
}
