/*
 * At start, hands this object's Text to the matching SettingsControl.settings field, chosen by the
 * object's name, so the settings object can write to these labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class Linkforsettings : MonoBehaviour {
    // Use this for initialization
    public Text thetextduh;

    void Start()
    {
        thetextduh = GetComponent<Text>();

        // The name must match exactly, for example "Musicvol". A name that matches nothing
        // registers no label.
        if(gameObject.name == "Resolution")
        {
            SettingsControl.settings.resolutionText = thetextduh;
        }

        if (gameObject.name == "vSync")
        {
            SettingsControl.settings.vsynccount = thetextduh;
        }

        if (gameObject.name == "Quality")
        {
            SettingsControl.settings.Qualitycount = thetextduh;
        }
        if (gameObject.name == "Mastervol")
        {
            SettingsControl.settings.MasterVolume = thetextduh;
        }
        if (gameObject.name == "Musicvol")
        {
            SettingsControl.settings.MusicVolume = thetextduh;
        }
    }
}
