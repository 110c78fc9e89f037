/*
 * Describes one named, translatable setting. parameterType says which of the six value fields is
 * meaningful, though every field exists at once and each getter and setter works on its own field
 * with no type check. A Suffixe selects a unit label from a fixed string table.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

namespace LorreNix.Parameters
{
    [System.Serializable]
    public class Parameter
    {
        public string parameterID;
        public TranslatedTermList parameterName;
        public enum ParameterType
        {
            INT,
            FLOAT,
            BOOL,
            STRING,
            DROPDOWN,
            SLIDER
        }
        public ParameterType parameterType;

        // Valeurs des paramètres
        public int valueInt;
        public float valueFloat;
        public bool valueBool;
        public string valueString;
        public DropdownParameter valueDropdown;
        public SliderParameter valueSlider;


        /// <summary>
        /// Each member's integer value is the index of its label in GetSuffixes, so members and
        /// strings must keep the same order; there are ten of each.
        /// </summary>
        public enum Suffixe
        {
            NONE,
            DISTANCE_M,
            DISTANCE_CM,
            ANGLE_DEG,
            TEMPS_S,
            PERCENTAGE,
            VITESSE_KM_H,
            VITESSE_M_S,
            POIDS_KG,
            UNITE_ARBITRAIRE,
        }
        /// <summary>
        /// new Suffixe() is the default value NONE, which maps to a single space.
        /// </summary>
        public Suffixe parameterSuffixe = new Suffixe();
        public int GetInt()
        {
            return valueInt;
        }

        public void SetInt(int value)
        {
            valueInt = value;
        }
        public float GetFloat()
        {
            return valueFloat;
        }

        public void SetFloat(float value)
        {
            valueFloat = value;
        }
        public bool GetBool()
        {
            return valueBool;
        }

        public void SetBool(bool value)
        {
            valueBool = value;
        }
        public string GetString()
        {
            return valueString;
        }

        public void SetString(string value)
        {
            valueString = value;
        }
        public DropdownParameter GetDropdown()
        {
            return valueDropdown;
        }

        public void SetDropdown(DropdownParameter value)
        {
            valueDropdown = value;
        }
        public SliderParameter GetSlider()
        {
            return valueSlider;
        }

        public void SetSlider(SliderParameter value)
        {
            valueSlider = value;
        }

        /// <summary>
        /// Builds a new array on every call; GetSuffixe calls it twice per lookup.
        /// </summary>
        public static string[]GetSuffixes()
        {
            return new []
            {
                " ",
                "m",
                "cm",
                "°",
                "s",
                "%",
                "km∕h",
                "m∕s",
                "kg",
                "UA"
            };
        }

        /// <summary>
        /// A value past the end of the table, such as one cast from 12, yields an empty string
        /// instead of throwing.
        /// </summary>
        public static string GetSuffixe(Suffixe suffixe)
        {
            if((int)suffixe < GetSuffixes().Length)
            {
                return GetSuffixes()[(int)suffixe];
            }
            return "";
        }

        /// <summary>
        /// Same lookup as the static overload, applied to parameterSuffixe.
        /// </summary>
        public string GetSuffixe()
        {
            if ((int)parameterSuffixe < GetSuffixes().Length)
            {
                return GetSuffixes()[(int)parameterSuffixe];
            }
            return "";
        }
    }
}
