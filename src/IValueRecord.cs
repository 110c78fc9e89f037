/*
 * Common shape for timestamped samples: one typed value paired with its time.
 */
using UnityEngine;

public interface IValueRecord<T>{

    T value {get;}
    float time {get;}
}
