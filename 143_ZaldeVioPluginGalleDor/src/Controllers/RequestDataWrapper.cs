namespace ZaldeVio.Plugin.GalleDor.Controllers
{
    /// <summary>
    /// The body of a web API answer that carries one value: serialized as { "Data": value }.
    /// </summary>
    public class RequestDataWrapper<T>
    {
        public RequestDataWrapper(T data)
        {
            Data = data;
        }

        public T Data { get; private set; }
    }
}
