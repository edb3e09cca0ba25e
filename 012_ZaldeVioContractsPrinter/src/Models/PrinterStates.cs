namespace ZaldeVio.Contracts.Printer.Models
{
    using System;

    /// <summary>
    /// Printer States.
    /// </summary>
    [Flags]
    public enum PrinterStates
    {
        /// <summary>
        /// Idle (normal) state. Ready to receive more commands.
        /// </summary>
        Idle = 0x00000000,

        /// <summary>
        /// Unknown error.
        /// </summary>
        UnknownError = 0x00000001,

        /// <summary>
        /// The paper is jammed.
        /// </summary>
        PaperJam = 0x00000002,

        /// <summary>
        /// Printer out of paper.
        /// </summary>
        PaperOut = 0x00000004,

        /// <summary>
        /// There is a problem with the paper.
        /// </summary>
        PaperProblem = 0x00000008,

        /// <summary>
        /// Warming up.
        /// </summary>
        WarmingUp = 0x00000010,

        /// <summary>
        /// There is low amount of paper.
        /// </summary>
        PaperNearEnd = 0x00000020,

        /// <summary>
        /// There is an external error, such as an out-of-paper condition.
        /// </summary>
        ExternalError = 0x00000040,

        /// <summary>
        /// Reset after a power line happenance, before starting.
        /// </summary>
        OffBeforeStart = 0x00000080,

        /// <summary>
        /// Reset after a power line happenance, and after starting.
        /// </summary>
        OffAfterStart = 0x00000100,

        /// <summary>
        /// There is a problem with the cutter.
        /// </summary>
        CutterError = 0x00000200,

        /// <summary>
        /// The printer is connected but does not respond.
        /// </summary>
        ConnectedNoResponse = 0x00000400,

        /// <summary>
        /// An error has occurred from which the printer can recover.
        /// </summary>
        ErrorCanRecover = 0x00000800
    }
}
