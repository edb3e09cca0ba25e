namespace ZaldeVio.Plugin.ORB.Configuration
{
    public interface IMediaPathConverter
    {
        string GetSupportedFormatByName(string mediaName);
    }
}
