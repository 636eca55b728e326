using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Sits on the networked player and dresses the soldier in the colour saved in GameControl
/// ("colorblue" by default). The local player sends its choice once it is registered, and every
/// copy of it puts the colour material of that name on the body.
/// </summary>
public class Customization : NetworkBehaviour
{
    // Player/Soldier/Digital_Soldier; slot is the index of the colour among its materials.
    public Renderer body;
    public int slot;
    // One material per colour, named like GameControl.color.
    public Material[] colors;
    public string color;

    public void initializeatstart()
    {
        if (!isLocalPlayer)
        {
            return;
        }

        CmdSetColor(GameControl.control.color);
    }

    [Command]
    public void CmdSetColor(string colorname)
    {
        RpcSetColor(colorname);
    }

    [ClientRpc]
    public void RpcSetColor(string colorname)
    {
        color = colorname;

        foreach (Material mat in colors)
        {
            if (mat.name == colorname)
            {
                // materials hands out a copy of the array, so it is written back whole.
                Material[] mats = body.materials;
                mats[slot] = mat;
                body.materials = mats;
            }
        }
    }
}
