using UnityEngine;

/// <summary>
/// Debris fallen from the sky that lies over the map in mode 3. While it is on, the field is moved
/// about by the offset that Gamemodes syncs into GameMaster.debrispos, asked for again every
/// movetime seconds, so every client has it in the same place.
/// </summary>
public class Fallenskydebris : MonoBehaviour
{
    public GameObject debris;
    public float movetime = 30f;

    private Vector3 startpos;

    void Start()
    {
        startpos = debris.transform.position;
    }

    void Update()
    {
        if (!debris.activeSelf)
        {
            return;
        }

        debris.transform.position = startpos + GameMaster.GM.debrispos;
    }

    public void debrison()
    {
        debris.SetActive(true);
        CancelInvoke("movedebris");
        InvokeRepeating("movedebris", 0f, movetime);
    }

    public void debrisoff()
    {
        CancelInvoke("movedebris");
        debris.SetActive(false);
    }

    void movedebris()
    {
        GameMaster.GM.gmode.debrispos();
    }
}
