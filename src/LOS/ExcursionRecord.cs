/*
 * Excursion sample with its time, exposing excursion as the generic value.
 */
using UnityEngine;

namespace LOS{
public struct ExcursionRecord : IValueRecord<float> {

    public float excursion;

    public float time {get;set;}
    public float value {get{return excursion;}set{excursion=value;}}
}

}
