using UnityEngine;
using UnityEngine.Networking;

public class Thefall : NetworkBehaviour {
  public GameObject player;
  public GameObject nood;
  public GameObject dc;

  public GameObject LobbyManager;
  public GameObject networkmanager;

  private void Start() {
    // Only the trap, tagged TheFall, arms itself; after 120 seconds its collider becomes a
    // trigger.
    if (gameObject.tag == "TheFall") {
      LobbyManager = UnityEngine.GameObject.Find("LobbyManager");
      networkmanager = UnityEngine.GameObject.Find("NetworkManager");

      Invoke("activate", 120f);
    }
  }

  private void Update() {
    // The local player looks up its two panels once, while nood is unset, and hides both.
    if (nood == null && gameObject.tag == "MyPlayer") {
      nood = transform.Find("Player/StatsUI/Noodle").gameObject;
      dc = transform.Find("Player/StatsUI/Noodle_DC").gameObject;

      nood.gameObject.SetActive(false);
      dc.gameObject.SetActive(false);
    }
  }

  public void activate() {
    GetComponent<BoxCollider>().isTrigger = true;
  }

  public void noodon() {
    if (gameObject.tag == "MyPlayer") {
      nood.gameObject.SetActive(true);
    }
  }

  public void noodoff() {
    if (gameObject.tag == "MyPlayer") {
      nood.gameObject.SetActive(false);
    }
  }

  public void dcon() {
    if (gameObject.tag == "MyPlayer") {
      dc.gameObject.SetActive(true);
    }
  }

  public void dcoff() {
    if (gameObject.tag == "MyPlayer") {
      dc.gameObject.SetActive(false);
    }
  }

  public void OnTriggerEnter(Collider col) {
    // Only the trap, tagged TheFall, reacts, and only to the local player (a remote player's copy,
    // tagged Enemy, is no trap); that player's own Thefall shows the panels.
    if (col.gameObject.tag == "MyPlayer" && col.GetComponent<Thefall>().isLocalPlayer && gameObject.tag == "TheFall") {
      player = col.gameObject;

      player.GetComponent<Thefall>().dcon();

      // Disconnect panel at once, the other panel after 1 second, then the session ends 5 seconds
      // later.
      Invoke("noodle", 1f);
    }
  }

  public void noodle() {
    player.GetComponent<Thefall>().dcoff();
    player.GetComponent<Thefall>().noodon();

    Invoke("disconnect", 5f);
  }

  /// <summary>
  /// Stops hosting, removes both manager objects, shuts networking down, then loads scene index 2.
  /// </summary>
  public void disconnect() {
    NetworkManager.singleton.StopHost();
    Destroy(LobbyManager);
    Destroy(networkmanager);
    NetworkManager.Shutdown();
    UnityEngine.SceneManagement.SceneManager.LoadScene(2);

  }

  //EVERYTHING BELOW THIS IS NEEDED FOR THE NETWORK AND HAS TO BE A PART OF THE CODE
  /* NETWORK CALLBACK FUNCTIONS */



  private void UNetVersion() {

  }

  /// <summary>
  /// Nothing is synced; false reports that no data was written.
  /// </summary>
  public override bool OnSerialize(NetworkWriter writer, bool forceAll) {
    return false;
  }

  public override void OnDeserialize(NetworkReader reader, bool initialState) {

  }
}
