/*
 * Two action error codes, each a different single flag bit.
 */
namespace ActionLib
{
    public enum ActionErrors
    {
        FILE_CONTENT_IS_MISSING = 0x10000,
        INVALID_ACTION_PARAM = 0x20000
    }
}
