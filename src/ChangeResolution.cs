/*
 * Keeps a resolution step in a static field shared by every instance, and lets buttons move it
 * between 1 and 4. The chosen windowed resolution and its label are applied only when
 * SetResolution is called.
 */
using UnityEngine;
using UnityEngine.UI;


public class ChangeResolution : MonoBehaviour 
{
    /// <summary>
    /// The field is static, so the chosen step persists across instances and scene loads. It starts
    /// at 4, the largest entry.
    /// </summary>
    static int resValue = 4;
    public Text resolutionText;

    public void IncreaseResolution()
    {
        if (resValue < 4)
            resValue++;
    }

    public void DecreaseResolution()
    {
        if (resValue > 1)
            resValue--;
    }

    /// <summary>
    /// Increase and Decrease only move the step, so nothing is applied until this runs. Each step
    /// maps to one windowed size; for example, step 2 gives 1366x768. A value outside 1 to 4
    /// changes nothing.
    /// </summary>
    public void SetResolution()
    {
        switch (resValue)
        {
            case 1:
                Screen.SetResolution(1280, 720, false);
                resolutionText.text = "1280x720";
                break;
            case 2:
                Screen.SetResolution(1366, 768, false);
                resolutionText.text = "1366x768";
                break;
            case 3:
                Screen.SetResolution(1600, 900, false);
                resolutionText.text = "1600x900";
                break;
            case 4:
                Screen.SetResolution(1920, 1080, false);
                resolutionText.text = "1920x1080";
                break;
        }
    }
}
