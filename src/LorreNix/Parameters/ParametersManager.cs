/*
 * Holds the list of Parameter objects and gives static access to them by parameterID through one
 * singleton instance that survives scene loads. Every lookup except GetParameters finds the
 * instance with FindObjectOfType when the static field is still null, which covers edit mode and
 * calls made before Awake. If no manager exists at all, the lookup then throws
 * NullReferenceException. IDs are matched with List.Find, so the first parameter with a matching
 * ID wins. Setters ignore unknown IDs, and the typed getters fall back to default values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace LorreNix.Parameters
{
    [ExecuteInEditMode]
    public class ParametersManager : MonoBehaviour
    {
        public static ParametersManager instance;
        
        public List<Parameters.Parameter> parameters = new ();

        void Awake()
        {
            // The instance == this case lets the first manager run Awake again without being
            // destroyed. Any later manager destroys its whole GameObject, not just this component.
            if (instance == this || instance == null)
            {
                instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }


        public static bool Exists(string parameterID)
        {
            if (instance == null)
                instance = FindObjectOfType<ParametersManager>();
            // Linear search over the list; true when any parameter has this exact ID.
            return instance.parameters.Find(x => x.parameterID == parameterID) != null;
        }

        /// <summary>
        /// Writes valueInt whatever parameterType says; the overloads below follow the same pattern
        /// for their own field.
        /// </summary>
        public static void SetParameter(string parameterID, int intParameter)
        {
            Parameters.Parameter param = GetParameter(parameterID);
            if (param != null)
            {
                param.valueInt = intParameter;
            }
        }

        public static void SetParameter(string parameterID, float floatParameter)
        {
            Parameters.Parameter param = GetParameter(parameterID);
            if (param != null)
            {
                param.valueFloat = floatParameter;
            }
        }

        public static void SetParameter(string parameterID, bool boolParameter)
        {
            Parameters.Parameter param = GetParameter(parameterID);
            if (param != null)
            {
                param.valueBool = boolParameter;
            }
        }

        public static void SetParameter(string parameterID, string stringParameter)
        {
            Parameters.Parameter param = GetParameter(parameterID);
            if (param != null)
            {
                param.valueString = stringParameter;
            }
        }

        public static void SetParameter(string parameterID, SliderParameter sliderParameter)
        {
            Parameters.Parameter param = GetParameter(parameterID);
            if (param != null)
            {
                param.valueSlider = sliderParameter;
            }
        }

        /// <summary>
        /// Stores the reference itself, so later changes to the passed object show through the
        /// manager; DropdownBlock passes its own object here every frame.
        /// </summary>
        public static void SetParameter(string parameterID, DropdownParameter dropdownParameter)
        {
            Parameters.Parameter param = GetParameter(parameterID);
            if (param != null)
            {
                param.valueDropdown = dropdownParameter;
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, and reads instance directly, so instance must already
        /// be set by Awake or an earlier lookup.
        /// </summary>
        public static List<Parameters.Parameter> GetParameters()
        {
            return instance.parameters;
        }

        public static Parameters.Parameter GetParameter(string parameterID)
        {
            if (instance == null)
                instance = FindObjectOfType<ParametersManager>();
            return instance.parameters.Find(x => x.parameterID == parameterID);
        }

        /// <summary>
        /// Returns a boxed value that the caller must cast, e.g.
        /// (float)GetParameter&lt;float&gt;(id), and a T not listed below returns null. Only the
        /// Parameter case tolerates an unknown ID by returning null; every other case calls a
        /// getter on the null result and throws NullReferenceException.
        /// </summary>
        public static object GetParameter<T>(string parameterID)
        {
            if (instance == null)
                instance = FindObjectOfType<ParametersManager>();
            Parameters.Parameter param = instance.parameters.Find(x => x.parameterID == parameterID);
            if (typeof(T) == typeof(Parameters.Parameter))
            {
                return param;
            }
            else if (typeof(T) == typeof(int))
            {
                return param.GetInt();
            }
            else if (typeof(T) == typeof(float))
            {
                return param.GetFloat();
            }
            else if (typeof(T) == typeof(bool))
            {
                return param.GetBool();
            }
            else if (typeof(T) == typeof(string))
            {
                return param.GetString();
            }
            else if (typeof(T) == typeof(int))
            {
                return param.GetInt();
            }
            else if (typeof(T) == typeof(DropdownParameter))
            {
                return param.GetDropdown();
            }
            else if (typeof(T) == typeof(SliderParameter))
            {
                return param.GetSlider();
            }
            return null;
        }

        /// <summary>
        /// An unknown ID gives 0 rather than throwing, which cannot be told apart from a stored 0.
        /// The typed getters below do the same with 0f, false or null.
        /// </summary>
        public static int GetParameter_Int(string parameterID)
        {
            Parameters.Parameter param = GetParameter(parameterID);
            if (param != null)
            {
                return param.valueInt;
            }

            return 0;
        }

        public static float GetParameter_Float(string parameterID)
        {
            Parameters.Parameter param = GetParameter(parameterID);
            if (param != null)
            {
                return param.valueFloat;
            }

            return 0f;
        }

        public static bool GetParameter_Bool(string parameterID)
        {
            Parameters.Parameter param = GetParameter(parameterID);
            if (param != null)
            {
                return param.valueBool;
            }

            return false;
        }

        public static string GetParameter_String(string parameterID)
        {
            Parameters.Parameter param = GetParameter(parameterID);
            if (param != null)
            {
                return param.valueString;
            }

            return null;
        }

        public static SliderParameter GetParameter_Slider(string parameterID)
        {
            Parameters.Parameter param = GetParameter(parameterID);
            if (param != null)
            {
                return param.valueSlider;
            }

            return null;
        }

        public static DropdownParameter GetParameter_Dropdown(string parameterID)
        {
            Parameters.Parameter param = GetParameter(parameterID);
            if (param != null)
            {
                return param.valueDropdown;
            }

            return null;
        }
    }
}
