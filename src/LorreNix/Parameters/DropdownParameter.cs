/*
 * Holds a dropdown's translated option labels and its selected index, builds the label array for
 * one language, and converts itself to and from JSON with Newtonsoft.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace LorreNix.Parameters
{
    [System.Serializable]
    public class DropdownParameter
    {
        public List<TranslatedTermList> dropdownElements = new List<TranslatedTermList>();

        public int value;

        /// <summary>
        /// Returns one label per element in list order; an element with no entry for the language
        /// leaves an empty string in its slot.
        /// </summary>
        public string[] GetDropdownOptions(string language)
        {
            String[] toReturn = new string[dropdownElements.Count];
            for (int i = 0; i < toReturn.Length; i++)
            {
                toReturn[i] = dropdownElements[i].GetTranslation(language);
            }

            return toReturn;
        }

        public string ToSerialiezedObject()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static string ToSerialiezedObject(DropdownParameter dropdownParameter)
        {
            return JsonConvert.SerializeObject(dropdownParameter);
        }

        /// <summary>
        /// Any deserialization exception is caught and turned into null, so callers must null-check
        /// the result.
        /// </summary>
        public static DropdownParameter FromSerialiezedObject(String str)
        {
            try
            {
                 return JsonConvert.DeserializeObject<DropdownParameter>(str);
            }
            catch (Exception e)
            {
                return null;
            }
        }
    }
}
