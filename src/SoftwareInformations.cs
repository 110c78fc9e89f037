/*
 * Keeps the application's name and logo in French and English, plus its version, change log and
 * installer identifiers. At start it calls Windows ShowWindow with command 3 on the active window.
 * SplitToString splits the version string into exactly three parts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Button = UnityEngine.UI.Button;
using Image = UnityEngine.UI.Image;
using Text = UnityEngine.UI.Text;

[ExecuteInEditMode]
public class SoftwareInformations : MonoBehaviour
{
    [System.Serializable]
    public class Log
    {
        public string softwareVersion;
        public string log_FR;
        public string log_EN;
    };

    [SerializeField]
    public string softwareName_FR;

    [SerializeField] 
    public string softwareName_EN;
    
    [SerializeField]
    public Sprite softwareLogo_FR;
    
    [SerializeField]
    public Sprite softwareLogo_EN;

    [SerializeField]
    public string softwareVersion;

    [SerializeField]
    public List<Log> changeLog = new List<Log>();

    [SerializeField]
    public string productID;

    [SerializeField]
    public string AppId;

    [SerializeField]
    public string SetupCreationFolderPath;

    private Sprite loadedLogoSprite;

    private void Start()
    {
        ShowWindow(GetActiveWindow(), 3);
    }
    private void Update()
    {
    }

    [System.Runtime.InteropServices.DllImport("user32.dll")]
    private static extern bool ShowWindow(System.IntPtr hwnd, int nCmdShow);
    [System.Runtime.InteropServices.DllImport("user32.dll")]
    private static extern System.IntPtr GetActiveWindow();

    public string[] SplitToString()
    {
        if (string.IsNullOrEmpty(softwareVersion))
        {
            return new string[3];
        }
        var parts = softwareVersion.Split('.').ToList();
        while (parts.Count < 3)
        {
            parts.Add("");
        }

        return parts.GetRange(0, 3).ToArray();
    }
}
