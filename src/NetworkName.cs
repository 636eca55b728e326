/*
 * Caches the Text on this object as the name tag. Serialization writes nothing and reports no
 * change, and deserialization reads nothing, so no state syncs.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class NetworkName : NetworkBehaviour {

    public Text PlayerNameTag;
    public GameObject MyPlayer;

    void Start()
    {
        PlayerNameTag = GetComponent<Text>();
    }

    void Update()
	{
    }
    void UNetVersion()
    {
    }
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        return false;
    }
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
    }

}
