/*
 * Pairs a command string with an image string, both set only through the constructor and read-only
 * from outside the class.
 */
namespace ZaldeVio.Contracts.ALRIDEX.Model.Configuration
{
    public class CommandButton
    {
        public CommandButton(string command, string image)
        {
            Command = command;
            Image = image;
        }

        public string Command { get; private set; }

        public string Image { get; private set; }
    }
}
