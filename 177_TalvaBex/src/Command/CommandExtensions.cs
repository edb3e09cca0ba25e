/*
 * Lets code write cmd.toByte() to get an FPCOMMAND_ID as its byte value.
 */
namespace TalvaBex.Command
{
    static class CommandExtensions
    {
        public static byte toByte(this FPCOMMAND_ID cmd)
        { return (byte)cmd; }
       
    }
}
