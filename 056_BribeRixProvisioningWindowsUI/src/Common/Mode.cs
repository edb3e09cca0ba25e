namespace BribeRix.Provisioning.Windows.UI.Common
{
    /// <summary>How the program was started (see CommandLine.Parse).</summary>
    public enum Mode
    {
        /// <summary>No arguments: the start screen.</summary>
        Normal,

        /// <summary>/auto profile: provision the profile without the user.</summary>
        Automatic,

        /// <summary>/restage profile: ask for the administrator password and reprovision.</summary>
        Restage,

        /// <summary>/open profile: open the profile in the editor.</summary>
        Open,

        /// <summary>/open profile /resume N: open the profile and provision from position N.</summary>
        OpenResume,

        /// <summary>/auto profile /resume N: provision from position N without the user.</summary>
        AutoResume
    }
}
