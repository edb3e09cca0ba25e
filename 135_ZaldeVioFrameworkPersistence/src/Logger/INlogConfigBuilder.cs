/*
 * Holds a minimum level and builds an NLog configuration either as an NlogConfig or as XML text.
 */
namespace ZaldeVio.Framework.Persistence.Logger
{
  public interface INlogConfigBuilder
  {
    void SetMinLevel(DatabaseLoggerLevel level);
    NlogConfig Build();
    string BuildAsXmlString();
  }
}
