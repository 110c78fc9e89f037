/*
 * Stores a slider's range, step mode, current value and coefficient, and converts itself to and
 * from JSON with Newtonsoft. A fresh instance has range 0 to 1 and coefficient 1.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

namespace LorreNix.Parameters
{
    [System.Serializable]
    public class SliderParameter
    {
        public float MinValue;
        public float MaxValue = 1;
        public bool DiscreteSteps;
        public float Value; 
        public float Coefficient = 1;

        public string ToSerialiezedObject()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static string ToSerialiezedObject(SliderParameter sliderParameter)
        {
            return JsonConvert.SerializeObject(sliderParameter);
        }

        /// <summary>
        /// Returns null instead of throwing when the text cannot be deserialized.
        /// </summary>
        public static SliderParameter FromSerialiezedObject(String str)
        {
            try
            {
                return JsonConvert.DeserializeObject<SliderParameter>(str);
            }
            catch (Exception e)
            {
                return null;
            }
        }
    }
}
