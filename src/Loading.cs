using UnityEngine;

/// <summary>
/// The loading screen, tagged "Loading". In a match scene it covers the view until the local
/// player is set up (die). GameMaster marks that it exists; when the connection drops while the
/// screen is still up, NetworkManager_Server counts the retry and calls turnoff 5 s later.
/// </summary>
public class Loading : MonoBehaviour
{
    public GameObject screen;
    public int restartCount;
    public bool gamemasterexists;

    public void turnon()
    {
        screen.SetActive(true);
    }

    /// <summary>
    /// The retry: the screen stays up and the hub, torn down on the disconnect, searches for a
    /// match again.
    /// </summary>
    public void turnoff()
    {
        GameMaster.GM.hub.ReStart();
    }

    public void die()
    {
        Destroy(gameObject);
    }
}
