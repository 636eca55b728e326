/*
 * Routes a drone-camera hit to every client. camhit sends a Command to the server, whose ClientRpc
 * runs camhitbox.hit on each client. Start hides the hitbox graphic for the local player only.
 */
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine;

public class Relay : NetworkBehaviour
{

    public Transform Cameraobject;
    public CameraSwitch camswitch;
    public Cameradronehitdetect camhitbox;
    public bool camposlerpon;
    public Transform cam;

    // Use this for initialization
    void Start ()
    {
        if (isLocalPlayer)
        {
            camhitbox.camgraphic.enabled = false;
            // The graphic reference is cleared after disabling it, so later code sees no graphic
            // on the local player's own copy.
            camhitbox.camgraphic = null;
            cam = camswitch.Camchild.transform;
        }



    }

    public void camhit()
    {
        Cmdhit();
    }

    [Command]
    public void Cmdhit()
    {
        Rpccamhit();
    }

    [ClientRpc]
    public void Rpccamhit()
    {
        camhitbox.hit();

    }

}
