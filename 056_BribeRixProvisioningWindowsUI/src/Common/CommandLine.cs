/*
 * Turns the program's argument array into a Result wrapping a CommandLineResult that names the run
 * mode. The first argument picks the mode case-insensitively, and later positions are fixed: the
 * profile path is always args[1], and a resume order number is args[3], after a literal,
 * case-sensitive "/resume" in args[2]. Every failure returns Success false with a message and null
 * Data, so callers check Success before reading Data.
 */
using BribeRix.Provisioning.Portable.Core;
using System;

namespace BribeRix.Provisioning.Windows.UI.Common
{
    /// <summary>
    /// Functionality for turning the command line into an object
    /// </summary>
    public static class CommandLine
    {
        /// <summary>
        /// Parse an arguments array into the expected data structure
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public static Result<CommandLineResult> Parse(string[] args)
        {
            // No arguments means a normal start, not an error.
            if (args.Length == 0)
                return new Result<CommandLineResult> { Success = true, ErrorMessage = string.Empty, Data = CommandLineResult.CreateNormal() };

            switch (args[0].ToLower())
            {
                case "/restage":
                    // Any arguments after args[1] are ignored here.
                    if (args.Length < 2)
                        return new Result<CommandLineResult> { Success = false, ErrorMessage = "/restage requires an argument.", Data = null };
                    return new Result<CommandLineResult> { Success = true, ErrorMessage = string.Empty, Data = CommandLineResult.CreateRestage(args[1]) };
                case "/auto":
                    // Example: "/auto p.xml /resume 42" gives CreateAutoResume("p.xml", "42") and
                    // "/auto p.xml" gives CreateAutomatic. "/auto" alone, or with a third argument
                    // other than "/resume", falls through to the error.
                    if (args.Length > 2 && args[2] == "/resume")
                    {
                        if (args.Length == 3)
                            return new Result<CommandLineResult> { Success = false, ErrorMessage = "/resume requires an order number.", Data = null };
                        else
                            return new Result<CommandLineResult> { Success = true, ErrorMessage = string.Empty, Data = CommandLineResult.CreateAutoResume(args[1], args[3]) };
                    }
                    else if (args.Length == 2)
                        return new Result<CommandLineResult> { Success = true, ErrorMessage = string.Empty, Data = CommandLineResult.CreateAutomatic(args[1]) };
                    else
                        return new Result<CommandLineResult> { Success = false, ErrorMessage = "Automatic mode (/auto) requires a profile path.", Data = null };
                case "/open":
                    // Same shape as /auto, but builds the open and resume results instead of the
                    // automatic ones.
                    if (args.Length > 2 && args[2] == "/resume")
                    {
                        if (args.Length == 3)
                            return new Result<CommandLineResult> { Success = false, ErrorMessage = "/resume requires an order number.", Data = null };
                        else
                            return new Result<CommandLineResult> { Success = true, ErrorMessage = string.Empty, Data = CommandLineResult.CreateResume(args[1], args[3]) };
                    }
                    else if (args.Length == 2)
                        return new Result<CommandLineResult> { Success = true, ErrorMessage = string.Empty, Data = CommandLineResult.CreateOpen(args[1]) };
                    else
                        return new Result<CommandLineResult> { Success = false, ErrorMessage = "/open requires a profile path.", Data = null };
                // Any other first argument, including a bare profile path, is rejected and echoed
                // in the message.
                default:
                    return new Result<CommandLineResult> { Success = false, ErrorMessage = string.Format("Unknown argument '{0}'.", args[0]), Data = null };
            }
        }
    }
}
