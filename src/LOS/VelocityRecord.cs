/*
 * Velocity sample with its time, exposing velocity as the generic value.
 */
using UnityEngine;

namespace LOS{
public struct VelocityRecord : IValueRecord<float> {

    public float velocity;

    public float time {get;set;}
    public float value {get{return velocity;}set{velocity=value;}}
}

}
