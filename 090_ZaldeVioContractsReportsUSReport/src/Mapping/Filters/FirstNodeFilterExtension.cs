namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Filters
{
    /// <sumary>
    /// Métodos de extensão para a classe FirstNodeFilter.
    /// </sumary>
    public static class FirstNodeFilterExtension
    {
        /// <sumary>
        /// Filta o primeiro nó
        /// </sumary>
        /// <param name="mapper">Mapper</param>
        /// <returns>Um T</returns>
        public static T GetFirst<T>(this T mapper)
            where T : IMapper
        {
            // The cast through object lets the wrapped mapper come back as the caller's own T. A
            // mismatch fails only at run time with an invalid cast.
            return (T)(object)new FirstNodeFilter<T>(mapper).Mapper;
        }
    }
}
