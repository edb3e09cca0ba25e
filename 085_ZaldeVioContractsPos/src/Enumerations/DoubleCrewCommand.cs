/*
 * Lists four commands, Next, Previous, Serve and Unserve, without data contract attributes.
 */
namespace ZaldeVio.Contracts.Pos.Enumerations
{
    public enum DoubleCrewCommand
    {
        Next,
        Previous,        
        Serve,
        Unserve        
    }
}
