namespace BribeRix.Provisioning.Portable.Core
{
    /// <summary>
    /// Outcome of an operation: success flag and an error message for the user.
    /// </summary>
    public class Result
    {
        public bool Success { get; set; }

        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// Outcome of an operation that hands back data.
    /// </summary>
    public class Result<T> : Result
    {
        public T Data { get; set; }
    }
}
