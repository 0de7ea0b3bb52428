/*
 * Declares direction, animation, depth, item, laser and frame-playback enums for Scrpts.Game01,
 * each numbered from zero in declaration order.
 */
using UnityEngine;
namespace Scrpts.Game01
{
    public enum CursorDirection
    {
        Down, Up, Left, Right, LeftDown
    }
    public enum AnimType
    {
        Move, PunchRotate, Rotate, Alpha
    }

    /// <summary>
    /// Has the same members as AnimType but is a separate type, so converting between them needs a
    /// cast.
    /// </summary>
    public enum AnimType1
    {
        Move, PunchRotate, Rotate, Alpha
    }

    public enum Depth
    {
        Down,
        Mid,
        Top
    }

    public enum ItemType
    {
        Normal,
        BagPop,
        Tip,
        Combi,
        Split
    }

    public enum LaserType
    {
        Down, Up, Right, Left, RightUp, RightDown, LeftUp,
        LeftDown, Receive
    }

    public enum PlayFrameType
    {
        Forward, PingPong
    }
    public enum PlayFrameEndType
    {
        None, Disable, Destroy
    }
}
