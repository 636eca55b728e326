/*
 * Swaps two water objects as the player moves through this trigger: on entry Flatwater is shown
 * and Sexywater hidden, and on exit the reverse.
 */
using UnityEngine;

public class Watertrigger : MonoBehaviour
{

    public Transform Flatwater;
    public Transform Sexywater;

    void OnTriggerEnter(Collider col)
    {
        // The root is compared, so a collider on any child of the player counts.
        if (col.transform.root.gameObject != GameMaster.GM.player)
        {
            return;
        }

        // At quality 2 or lower both handlers return early and leave whichever water is active as
        // it is.
        if (SettingsControl.settings.Quality <= 2)
        {
            return;
        }

		if (!Flatwater.gameObject.activeSelf)
		{
            Flatwater.gameObject.SetActive(true);
		}

        if (Sexywater.gameObject.activeSelf)
        {
            Sexywater.gameObject.SetActive(false);
        }

    }

    void OnTriggerExit(Collider col)
    {
        if (col.transform.root.gameObject != GameMaster.GM.player)
        {
            return;
        }

        if (SettingsControl.settings.Quality <= 2)
        {
            return;
        }

		if (Flatwater.gameObject.activeSelf)
		{
            Flatwater.gameObject.SetActive(false);
		}

        if (!Sexywater.gameObject.activeSelf)
        {
            Sexywater.gameObject.SetActive(true);
        }

    }

}
