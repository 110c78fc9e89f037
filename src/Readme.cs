using System;
using UnityEngine;

#pragma warning disable 414

/// <summary>
/// A container for readme texts, used to show information about a project.
/// </summary>
public class Readme : ScriptableObject
{
    /// <summary>
    /// Asset data only, shown as a project information panel.
    /// </summary>
    public Texture2D icon;
    public string title;
    public Section[] sections;
    public bool loadedLayout;

    [Serializable]
    public class Section
    {
        public string heading, text, linkText, url;
    }
}
