/*
 * Factory method for obtaining an NLog configuration builder.
 */
namespace ZaldeVio.Framework.Persistence.Logger
{
  public interface INlogConfigBuilderFactory
  {
    INlogConfigBuilder CreateNew();
  }
}
