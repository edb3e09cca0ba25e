/*
 * Declares the contract through which callers read an AlridexState and push bump bar, soft bump
 * bar, keyboard, extension key, response and performance data to an implementing plugin.
 */
namespace ZaldeVio.Contracts.ALRIDEX
{
  using ZaldeVio.Contracts.ALRIDEX.Model;

  /// <summary>
  /// Interface IAlridexPlugin.
  /// Implemented by AlridexPlugins.
  /// </summary>
  public interface IAlridexPlugin
  {
    #region Public Methods
    AlridexState GetAlridexState();

    void SendBumpBarCommand(string command);
    /// <summary>
    /// Unlike SendBumpBarCommand, this also carries an order key with the command.
    /// </summary>
    void SendSoftBumpBarCommand(string command, string orderKey);

    void SendResponse(Response response);

    void SendChromeExtensionBumpBarKey(
      int key);

    void SendKeyboardKey(
      string key);

    void SendPerformanceCommand(
      string[] processedCommands,
      long[] processedIds,
      long time);
    #endregion
  }
}
