namespace ZaldeVio.Plugin.ORB.Communicators
{
    /// <summary>
    /// Runs the commands that go from the board to its screen or to the extension.
    /// </summary>
    public interface ICommunicator
    {
        void ExecuteCommand(ICommand command);
    }
}
