namespace BribeRix.Provisioning.Portable.Core
{
    /// <summary>An informational line of the provisioning progress.</summary>
    public class InfoStep
    {
        public string Description { get; set; }
    }

    /// <summary>A warning line of the provisioning progress.</summary>
    public class WarningStep
    {
        public string Description { get; set; }
    }

    /// <summary>An error line of the provisioning progress, with its details.</summary>
    public class ErrorStep
    {
        public string Description { get; set; }

        public string Details { get; set; }
    }

    /// <summary>A running activity of the provisioning progress.</summary>
    public class ProgressStep
    {
        public long ID { get; set; }

        public string Description { get; set; }

        public int PercentDone { get; set; }
    }
}
