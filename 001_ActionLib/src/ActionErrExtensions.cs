/*
 * Lets ActionErrors values be read as their underlying integer codes.
 */
namespace ActionLib
{
    public static class ActionErrExtensions
    {
        public static int toInt(this ActionErrors ae)
        {
            return (int)ae;
        }
    }
}
