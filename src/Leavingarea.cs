/*
 * When an object whose root is tagged MyPlayer leaves this trigger in game mode 1, that player's
 * Wallet shows a leaving-area warning.
 */
using UnityEngine;

public class Leavingarea : MonoBehaviour
{
    public void OnTriggerExit(Collider col)
    {
        if (col.transform.root.tag == "MyPlayer" && GameMaster.GM.mode == 1)
        {
            col.transform.root.GetComponent<Wallet>().warning("Leaving battle area");
        }
    }
}
