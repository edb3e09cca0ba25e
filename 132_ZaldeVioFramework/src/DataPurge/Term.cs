/*
 * Names three terms, Short, Mid and Long, numbered 0, 1 and 2.
 */
namespace ZaldeVio.Framework.DataPurge
{
    public enum Term
    {
        Short,
        Mid,
        Long
    }
}
