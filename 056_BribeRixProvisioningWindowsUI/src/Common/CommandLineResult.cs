/*
 * Holds the outcome of reading the command line: a launch mode, a profile path and, for the resume
 * modes, an order number. The private constructor forces creation through the static factories,
 * each of which fixes the Mode and throws ArgumentException for inputs that mode cannot use.
 * ProfilePath and OrderNumber can be set only by those factories, while Handled and Mode stay
 * publicly writable afterwards.
 */
using log4net;
using log4net.Appender;
using System;
using System.Windows;
namespace BribeRix.Provisioning.Windows.UI.Common
{
    public class CommandLineResult
    {
        /// <summary>
        /// No factory sets this, so it starts false.
        /// </summary>
        public bool Handled
        {
            get;
            set;
        }
        public Mode Mode
        {
            get;
            set;
        }
        public string ProfilePath
        {
            get;
            private set;
        }
        /// <summary>
        /// Stays 0 unless the instance was built by CreateResume or CreateAutoResume.
        /// </summary>
        public int OrderNumber
        {
            get;
            private set;
        }
        /// <summary>
        /// Private, so every instance comes from a factory below and gets a Mode that matches its
        /// path and order number.
        /// </summary>
        private CommandLineResult() { }
        /// <summary>
        /// Normal mode carries an empty path rather than null, and OrderNumber stays 0.
        /// </summary>
        public static CommandLineResult CreateNormal()
        {
            return new CommandLineResult
            {
                Mode = Mode.Normal,
                ProfilePath = string.Empty
            };
        }
        public static CommandLineResult CreateAutomatic(string profilePath)
        {
            if (string.IsNullOrWhiteSpace(profilePath))
            {
                throw new ArgumentException("Automatic mode CommandLineResults needs a profile path.");
            }

            return new CommandLineResult
            {
                Mode = Mode.Automatic,
                ProfilePath = profilePath
            };
        }
        public static CommandLineResult CreateRestage(string profilePath)
        {
            return new CommandLineResult
            {
                Mode = Mode.Restage,
                ProfilePath = profilePath
            };
        }
        public static CommandLineResult CreateOpen(string profilePath)
        {
            if (string.IsNullOrWhiteSpace(profilePath))
            {
                throw new ArgumentException("Open mode CommandLineResults needs a profile path.");
            }

            return new CommandLineResult
            {
                Mode = Mode.Open,
                ProfilePath = profilePath
            };
        }
        public static CommandLineResult CreateResume(string profilePath, string order)
        {
            if (string.IsNullOrWhiteSpace(profilePath))
            {
                throw new ArgumentException("Resume mode CommandLineResults needs a profile path.");
            }

            int orderNumber = 0;
            // The whitespace check runs first; int.TryParse then allows a sign and surrounding
            // whitespace, so " 12" yields 12, while "12a" or "99999999999" (overflow) throws.
            if (string.IsNullOrWhiteSpace(order) || !int.TryParse(order, out orderNumber))
            {
                throw new ArgumentException("Resume mode CommandLineResults needs a numeric order number.");
            }

            // The Resume factory produces Mode.OpenResume.
            return new CommandLineResult
            {
                Mode = Mode.OpenResume,
                ProfilePath = profilePath,
                OrderNumber = orderNumber
            };
        }
        public static CommandLineResult CreateAutoResume(string profilePath, string order)
        {
            if (string.IsNullOrWhiteSpace(profilePath))
            {
                throw new ArgumentException("AutoResume mode CommandLineResults needs a profile path.");
            }

            int orderNumber = 0;
            // Same rule as CreateResume: a blank, non-numeric or overflowing order throws.
            if (string.IsNullOrWhiteSpace(order) || !int.TryParse(order, out orderNumber))
            {
                throw new ArgumentException("AutoResume mode CommandLineResults needs a numeric order number.");
            }

            return new CommandLineResult
            {
                Mode = Mode.AutoResume,
                ProfilePath = profilePath,
                OrderNumber = orderNumber
            };
        }
    }
}
