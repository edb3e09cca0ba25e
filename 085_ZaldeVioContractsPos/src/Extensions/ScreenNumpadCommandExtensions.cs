/*
 * Maps on-screen numpad commands to the digit text they type: Zero through Nine become "0" through
 * "9", the same mapping as the ToChar extension for NumpadCommand.
 */
using ZaldeVio.Contracts.Pos.Enumerations;

namespace ZaldeVio.Contracts.Pos.Extensions
{
    public static class ScreenNumpadCommandExtensions
    {
        /// <summary>
        /// Any other command value yields an empty string rather than throwing, so non-digit keys
        /// add nothing when the result is appended to the typed text.
        /// </summary>
        public static string ToChar(this ScreenNumpadCommand command)
        {
            switch (command)
            {
                case ScreenNumpadCommand.Zero:
                    return "0";
                case ScreenNumpadCommand.One:
                    return "1";
                case ScreenNumpadCommand.Two:
                    return "2";
                case ScreenNumpadCommand.Three:
                    return "3";
                case ScreenNumpadCommand.Four:
                    return "4";
                case ScreenNumpadCommand.Five:
                    return "5";
                case ScreenNumpadCommand.Six:
                    return "6";
                case ScreenNumpadCommand.Seven:
                    return "7";
                case ScreenNumpadCommand.Eight:
                    return "8";
                case ScreenNumpadCommand.Nine:
                    return "9";
                default:
                    return string.Empty;
            }
        }
    }
}
