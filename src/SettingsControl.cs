using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The options on the GameControl object. Linkforsettings hands over the option labels of the
/// current scene's menu, PostProcessSettings hands over itself. Quality runs 1 (low) to 3 (high):
/// PostProcessSettings picks its profile by it and Watertrigger swaps the water only above 2.
/// </summary>
public class SettingsControl : MonoBehaviour
{
    public static SettingsControl settings;

    public Text resolutionText;
    public Text vsynccount;
    public Text Qualitycount;
    public Text MasterVolume;
    public Text MusicVolume;
    public int Quality = 3;
    public PostProcessSettings ppsettings;

    void Awake()
    {
        // Same rule as GameControl: the first copy stays, except that the title screen's copy
        // takes over, keeping the quality chosen so far.
        if (settings == null || SceneManager.GetActiveScene().name == "Title_Screen")
        {
            if (settings != null)
            {
                Quality = settings.Quality;
            }
            settings = this;
        }
    }
}
