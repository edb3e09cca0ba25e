/*
 * A contract for parameters that render themselves as a string through toStr.
 */
namespace TalvaBex.Param
{
    interface IParam
    {
        string toStr();
    }
}
