/*
 * Maps numeric keypad commands to the digit text they type: Zero through Nine become "0" through
 * "9".
 */
using ZaldeVio.Contracts.Pos.Enumerations;

namespace ZaldeVio.Contracts.Pos.Extensions
{
    public static class NumpadCommandExtensions
    {
        /// <summary>
        /// Any other command value yields an empty string instead of throwing, so a caller can
        /// append the result to typed text without checking for non-digit keys first.
        /// </summary>
        public static string ToChar(this NumpadCommand command)
        {
            switch (command)
            {
                case NumpadCommand.Zero:
                    return "0";
                case NumpadCommand.One:
                    return "1";
                case NumpadCommand.Two:
                    return "2";
                case NumpadCommand.Three:
                    return "3";
                case NumpadCommand.Four:
                    return "4";
                case NumpadCommand.Five:
                    return "5";
                case NumpadCommand.Six:
                    return "6";
                case NumpadCommand.Seven:
                    return "7";
                case NumpadCommand.Eight:
                    return "8";
                case NumpadCommand.Nine:
                    return "9";
                default:
                    return string.Empty;
            }
        }
    }
}
