/*
 * Copies a ScreenButtonProperties into a new instance with the same number, field by field for
 * each listed display and behaviour property. Actions and Languages get new HashSets, so adding to
 * or removing from the copy's sets leaves the source's sets unchanged, though the elements
 * themselves are shared. The second constructor argument is passed as an empty string and is not
 * taken from the source. The source button must not be null.
 */
using ZaldeVio.Contracts.Pos.Common.Models;
using ZaldeVio.Contracts.Pos.Models.Screens;
using ZaldeVio.Contracts.Pos.Models.Screens.ScreenGrillPanel;
using ZaldeVio.Contracts.ScreenDb.Model;
using System.Collections.Generic;

namespace ZaldeVio.Drivers.Pos.Ui.Grill
{
    public static class GrillExtensions
    {
        public static ScreenButtonProperties CloneScreenButtonProperties(ScreenButtonProperties button)
        {
            return new ScreenButtonProperties(button.Number, "")
            {
                Visible = button.Visible,
                Text = button.Text,
                FontColor = button.FontColor,
                FontColorClicked = button.FontColorClicked,
                Image = button.Image,
                ImageClicked = button.ImageClicked,
                ImageOverlay = button.ImageOverlay,
                BackgroundColor = button.BackgroundColor,
                BackgroundColorClicked = button.BackgroundColorClicked,
                FontSize = button.FontSize,
                FontStyle = button.FontStyle,
                FontWeight = button.FontWeight,
                FontDecoration = button.FontDecoration,
                FontFamily = button.FontFamily,
                Price = button.Price,
                Pressed = button.Pressed,
                Reverse = button.Reverse,
                Disable = button.Disable,
                ColSpan = button.ColSpan,
                RowSpan = button.RowSpan,
                Actions = new HashSet<Action>(button.Actions.Value),
                Languages = new HashSet<Language>(button.Languages.Value),
            };
        }
    }
}
