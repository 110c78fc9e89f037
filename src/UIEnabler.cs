/*
 * Switches a group of UI elements between a usable and an unusable look. Setting Interactable to a
 * new value toggles every listed Selectable and recolors the listed fill images and texts with
 * either the normal or the disabled colors; setting the same value again does nothing. In the
 * editor, OnValidate reapplies the current state whenever inspector values change, so edits to the
 * flag or colors show at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEnabler : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Should the elements be interactable?")]
    private bool _interactable = true;
    public bool Interactable
    {
        get
        {
            return _interactable;
        }
        set
        {
            // The early return keeps InteractableChanged and its three list passes from running
            // when nothing changed. As a result, elements altered by other code keep their state
            // until the value really flips.
            if (_interactable == value)
            {
                return;
            }

            _interactable = value;
            InteractableChanged();
        }
    }

    [SerializeField]
    [Tooltip("The Selectables to enable/disable")]
    public List<Selectable> selectables = new List<Selectable>();

    [SerializeField]
    [Tooltip("Image used to do the fill")]
    public List<Image> fillImages = new List<Image>();

    [SerializeField]
    [Tooltip("The normal fill color")]
    public Color fillColor = new Color32(0, 232, 232, 255);

    [SerializeField]
    [Tooltip("The non-interactable fill color")]
    public Color fillColorDisabled = new Color32(156, 156, 156, 255);

    [SerializeField]
    [Tooltip("Texts elements to disable")]
    public List<Text> texts = new List<Text>();

    [SerializeField]
    [Tooltip("The normal text color")]
    public Color textColor = Color.white;

    [SerializeField]
    [Tooltip("The non-interactable text color")]
    public Color textColorDisabled = new Color32(225, 225, 225, 255);

    /// <summary>
    /// Both branches walk the same three lists and differ only in the values they assign. Null
    /// entries, including destroyed objects and empty inspector slots, are skipped instead of
    /// throwing.
    /// </summary>
    private void InteractableChanged()
    {
        if (Interactable)
        {
            // Enable Selectables
            for (var index = 0; index < selectables.Count; index++)
            {
                var selectable = selectables[index];
                if (selectable == null)
                {
                    continue;
                }

                selectable.interactable = true;
            }

            for (var index = 0; index < fillImages.Count; index++)
            {
                var fillImage = fillImages[index];
                if (fillImage == null)
                {
                    continue;
                }

                fillImage.color = fillColor;
            }

            for (var index = 0; index < texts.Count; index++)
            {
                var text = texts[index];
                if (text == null)
                {
                    continue;
                }

                text.color = textColor;
            }
        }
        else
        {
            // Disable Selectables
            for (var index = 0; index < selectables.Count; index++)
            {
                var selectable = selectables[index];
                if (selectable == null)
                {
                    continue;
                }

                selectable.interactable = false;
            }

            for (var index = 0; index < fillImages.Count; index++)
            {
                var fillImage = fillImages[index];
                if (fillImage == null)
                {
                    continue;
                }

                fillImage.color = fillColorDisabled;
            }

            for (var index = 0; index < texts.Count; index++)
            {
                var text = texts[index];
                if (text == null)
                {
                    continue;
                }

                text.color = textColorDisabled;
            }
        }
    }

    /// <summary>
    /// Called by the editor when a serialized value changes in the inspector. Editing _interactable
    /// there bypasses the property setter, so this call is what applies it.
    /// </summary>
    private void OnValidate()
    {
        InteractableChanged();
    }
}
