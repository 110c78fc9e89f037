/*
 * Angle sample with its time; unlike the other records, it is a class.
 */
using UnityEngine;

namespace LOS{
public class DirOffsetRecord : IValueRecord<float> {

    public float angle;

    public float time {get;set;}
    public float value {get{return angle;}set{angle=value;}}
}

}
