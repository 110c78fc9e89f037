/*
 * Keeps a UI Dropdown and a DropdownParameter in step in both directions. When
 * controlledByParameterManager is set and parameterName exists in ParametersManager, Start takes
 * the parameter object from the manager and fills the options with its translations for the
 * current I2 language. In that case Update also hands the object back to the manager each frame.
 * Update first copies a user's pick into the parameter, then pushes any outside change of the
 * parameter into the dropdown, and either path raises OnValueChanged with the new index.
 * ExecuteInEditMode makes this loop run in the editor too.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using I2.Loc;
using UnityEngine.Events;

namespace LorreNix.Parameters
{
    [ExecuteInEditMode]
    public class DropdownBlock : MonoBehaviour
    {
        [HideInInspector] public String parameterName = "";
        [HideInInspector] public bool controlledByParameterManager = false;
        public DropdownParameter dropdownParameter;

        public Dropdown Dropdown_AttachedDropdown;

        [System.Serializable] public class UnityEventInt : UnityEvent< int > { }

        public UnityEventInt OnValueChanged;

        /// <summary>
        /// -1 means nothing has been synced yet, so on the first frame the parameter's stored value
        /// is pushed to the UI.
        /// </summary>
        private int last_dropdownValue = -1;
        private int last_paramValue = -1;
        
        // Start is called before the first frame update
        void Start()
        {
            if (controlledByParameterManager && ParametersManager.Exists(parameterName))
            {
                dropdownParameter = ParametersManager.GetParameter(parameterName).GetDropdown();
                Dropdown_AttachedDropdown.ClearOptions();
                Dropdown_AttachedDropdown.AddOptions(dropdownParameter
                    .GetDropdownOptions(LocalizationManager.CurrentLanguage).ToList());
            }

        }

        // Update is called once per frame
        void Update()
        {
            // Skipped until the first sync. If the user picks 0 while both trackers hold 2, the
            // trackers and the parameter become 0 and the event fires once, and the check below
            // then finds nothing to do.
            if (last_dropdownValue != -1 && last_dropdownValue != Dropdown_AttachedDropdown.value)
            {
                last_dropdownValue = Dropdown_AttachedDropdown.value;
                last_paramValue = Dropdown_AttachedDropdown.value;

                dropdownParameter.value = Dropdown_AttachedDropdown.value;
                OnValueChanged.Invoke(Dropdown_AttachedDropdown.value);
            }
            
            if (last_paramValue == -1 || last_paramValue != dropdownParameter.value)
            {
                last_dropdownValue = dropdownParameter.value;
                last_paramValue = dropdownParameter.value;
                
                Dropdown_AttachedDropdown.value = dropdownParameter.value;
                OnValueChanged.Invoke(dropdownParameter.value);
            }

            if (controlledByParameterManager && ParametersManager.Exists(parameterName))
            {
                ParametersManager.SetParameter(parameterName, dropdownParameter);
            }
        }

        public int GetSelectedIndex()
        {
            return Dropdown_AttachedDropdown.value;
        }

        /// <summary>
        /// Changes only the UI; the next Update sees that the index differs from last_dropdownValue
        /// and copies it into the parameter. SetValue below behaves the same way.
        /// </summary>
        public void SetSelectedIndex(int index)
        {
            Dropdown_AttachedDropdown.value = index;
        }

        internal int GetValue()
        {
            return Dropdown_AttachedDropdown.value;
        }
        
        internal string GetTextValue()
        {
            // Indexes options by the current value, so an empty option list throws
            // ArgumentOutOfRangeException.
            return Dropdown_AttachedDropdown.options[Dropdown_AttachedDropdown.value].text;
        }

        internal void SetValue(int v)
        {
            Dropdown_AttachedDropdown.value = v;
        }
    }
}
