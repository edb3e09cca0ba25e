/*
 * Four movement directions, visible only inside this assembly.
 */
namespace ActionLib.DataListControls
{

    internal enum Direction
    {
        Up,
        Down,
        Left,
        Right
    }
}
