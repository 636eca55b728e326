/*
 * Shows message through the player's root Wallet when a MyPlayer collider enters while the global
 * clearance lacks access; leaving clears the warning whether or not one was shown.
 */
using UnityEngine;

public class Multipassrequired : MonoBehaviour
{
    public string message;
    public string access;

    public void OnTriggerEnter(Collider col)
    {
        if (col.tag == "MyPlayer")
        {
            if (!GameMaster.GM.clearance.Contains(access))
            {
                col.transform.root.GetComponent<Wallet>().warning(message);
            }
        }
    }
    public void OnTriggerExit(Collider col)
    {
        if (col.tag == "MyPlayer")
        {
            col.transform.root.GetComponent<Wallet>().warningoff();
        }
    }
}
