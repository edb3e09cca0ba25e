namespace ZaldeVio.Plugin.StationMapper.Controllers.Mappings.Redirect
{
    /// <summary>
    /// Manages alias mappings.
    /// </summary>
    public class AliasMappingsController : RedirectMappingsControllerBase<Model.Alias>
    {
    }
}
