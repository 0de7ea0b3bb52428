/*
 * Declares window, depth and sound enums for the Game namespace. Members take values in
 * declaration order from zero, so Window_Store1 is 3.
 */
using UnityEngine;

namespace Game
{
    public enum WindowName
    {
        Window_Start,
        Window_Select,
        Window_Store, Window_Store1,
        Window_Down,
        Window_DownTip,
        Window_GoShopTip,
        Window_Lucky,
        Window_1Buy1,
        Window_NetWorkError
    }
    public enum Depth
    {
        Down,
        Mid,
        Top
    }
    public enum SoundName
    {
        bgm,
        button,
    }
}
