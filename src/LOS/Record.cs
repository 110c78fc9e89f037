/*
 * Position sample with its time; value aliases position so generic record code can read it.
 */
using UnityEngine;

namespace LOS{
public struct Record : IValueRecord<Vector2> {

    public Vector2 position;

    private float __time;

    public float time {
        // A readonly getter lets time be read on readonly instances without a defensive copy.
        readonly get {
            return __time;
        }
        set {
            __time = value;
        }
    }

    public Vector2 value {get{return position;}set{position=value;}}

    public override string ToString()
    {
        return $"{{ time = {time:F2}s, position = {position}}}";
    }

}

}
