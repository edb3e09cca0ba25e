namespace ZaldeVio.Contracts.Reports
{
    /// <summary>
    /// The contract under which reports extensions export their configuration sections.
    /// </summary>
    public interface IConfigurationSection
    {
    }
}
