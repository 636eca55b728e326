/*
 * Switches between canvas groups on an options screen. EnableThisGroup shows this group and
 * DisableOtherGroups hides the five others. Showing one section and hiding the rest takes both
 * calls.
 */
using UnityEngine;

public class OptionsUIEvents : MonoBehaviour {

    public CanvasGroup thisGroup;
    public CanvasGroup otherGroup1;
    public CanvasGroup otherGroup2;
    public CanvasGroup otherGroup3;
    public CanvasGroup otherGroup4;
    public CanvasGroup otherGroup5;

    public void EnableThisGroup()
    {
        // Alpha 1 makes the group visible, and interactable plus blocksRaycasts let it receive
        // clicks again.
        thisGroup.alpha = 1;
        thisGroup.interactable = true;
        thisGroup.blocksRaycasts = true;
    }

    public void DisableOtherGroups()
    {
        // All five groups must be assigned. Each is made invisible and stops receiving input;
        // clearing blocksRaycasts matters because a transparent group would otherwise still catch
        // clicks.
        otherGroup1.alpha = 0;
        otherGroup1.interactable = false;
        otherGroup1.blocksRaycasts = false;

        otherGroup2.alpha = 0;
        otherGroup2.interactable = false;
        otherGroup2.blocksRaycasts = false;

        otherGroup3.alpha = 0;
        otherGroup3.interactable = false;
        otherGroup3.blocksRaycasts = false;

        otherGroup4.alpha = 0;
        otherGroup4.interactable = false;
        otherGroup4.blocksRaycasts = false;

        otherGroup5.alpha = 0;
        otherGroup5.interactable = false;
        otherGroup5.blocksRaycasts = false;
    }
}
