/*
 * Models a point-of-sale screen as a serializable data contract, built either empty or from a
 * screen database record. The converting constructor copies the record's fields, keeps the
 * caller's timeout only when the record enables one, and adds each record button through
 * AddButton. AddButton keeps one button per number. ValidVisibleButtons filters buttons by state,
 * a number cap that depends on Type, and visibility.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.ScreenDb.Model;
using ZaldeVio.Framework;
using Action = ZaldeVio.Contracts.ScreenDb.Model.Action;

namespace ZaldeVio.Contracts.Pos.Models.Screens
{
    [Serializable]
    [DataContract]
    public class Screen
    {
        public Screen()
        {
            Actions = new HashSet<Action>();
            Buttons = new HashSet<ScreenButton>();
            Numpad = new ScreenNumpad.ScreenNumpad();
        }

        public Screen(ZaldeVio.Contracts.ScreenDb.Model.Screen screenDbPosScreen, TimeSpan? timeout)
        {
            Number = screenDbPosScreen.Number;
            BackgroundImage = screenDbPosScreen.BackgroundImage;
            // When the record's flag is false, Timeout stays null even if a timeout value is
            // passed in.
            if (screenDbPosScreen.Timeout)
            {
                Timeout = timeout;
            }
            Title = screenDbPosScreen.Title;
            Type = screenDbPosScreen.Type;
            Actions = screenDbPosScreen.Actions;
            Buttons = new HashSet<ScreenButton>();
            // Buttons must be created before this line because AddButton reads it. If two record
            // buttons share a number, the later one is kept.
            screenDbPosScreen.Buttons.Each(AddButton);
        }

        [DataMember]
        public int Number { get; set; }

        [DataMember]
        public string BackgroundImage { get; set; }

        [DataMember]
        public TimeSpan? Timeout { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public int Type { get; set; }

        [DataMember]
        public ISet<Action> Actions { get; set; }

        [DataMember]
        public ISet<ScreenButton> Buttons { get; set; }

        [DataMember]
        public ScreenNumpad.ScreenNumpad Numpad { get; set; }

        [DataMember]
        public ScreenGrillPanel.ScreenGrillPanel GrillPanel { get; set; }

        private IEnumerable<ScreenButton> ValidButtons
        {
            get
            {
                // Types 1001 and 1002 allow button numbers up to 59, and every other type allows
                // up to 90. For example, a type 1001 button numbered 60 is excluded.
                var maxButtons = Type == 1001 || Type == 1002 ? 59 : 90;
                // A null Buttons set gives an empty sequence instead of throwing.
                return Buttons?.Where(b => b.State == Enumerations.ScreenButtonState.Valid  && b.Number <= maxButtons) ?? new List<ScreenButton>();
            }
        }

        public IEnumerable<ScreenButton> ValidVisibleButtons => ValidButtons.Where(b => b.Visible);

        public void AddButton(Button button)
        {
            // Buttons are matched by Number alone, so a button with an existing number replaces
            // the earlier entry.
            var previousButton = Buttons.FirstOrDefault(b => b.Number == button.Number);
            if (previousButton != null)
            {
                Buttons.Remove(previousButton);
            }
            Buttons.Add(new ScreenButton(button));
        }
    }
}
