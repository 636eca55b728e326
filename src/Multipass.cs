/*
 * Makes a pickup that stops its bobbing and parents itself to the player when a collider tagged
 * MyPlayer enters. If the player's Wallet already holds a multipass whose clearance includes this
 * Passcode and this is a mainframe pass, the held multipass object is destroyed. Otherwise this
 * object becomes the held pass: it stamps the wallet with its clearance and a one-day or seven-day
 * end time, updates the global clearance and PlayerPrefs, and settles at a fixed offset beside the
 * player.
 */
using UnityEngine;

public class Multipass : MonoBehaviour
{
    public string Passcode;
    public Bobbing bobber;
    public ParticleSystem Tadaa;
    public bool mainframepass;
    bool done;

    // Start is called before the first frame update
    void Start()
    {
        bobber = GetComponent<Bobbing>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider col)
    {
        if (done)
        {
            return;
        }

        if (col.tag == "MyPlayer")
        {
            // These two steps run on both branches, so even a pass that destroys the held one
            // stays parented to the player.
            bobber.enabled = false;
            gameObject.transform.parent = col.transform;
            var wallet = col.GetComponent<Wallet>();

            if (wallet.multipass != null && wallet.clearance.Contains(Passcode) && mainframepass == true )
            {
                var obj = wallet.multipass.gameObject;
                Destroy(obj);
            }
            else { 
            GetComponent<SphereCollider>().enabled = false;
            wallet.multipass = transform;
            wallet.clearance = Passcode;
            wallet.unlocktime = System.DateTime.Now.ToString();
            if (mainframepass == true)
            {
                wallet.endtime = System.DateTime.Now.AddDays(1).ToString();
            }
            else
            {
                wallet.endtime = System.DateTime.Now.AddDays(7).ToString();
            }
            // PlayerPrefs are written only when the global clearance does not already include the
            // new one, and the times are saved as current-culture DateTime strings.
            if (!GameMaster.GM.clearance.Contains(wallet.clearance))
            {
                    GameMaster.GM.clearance = wallet.clearance;

                if (!GameMaster.GM.clearance.Contains(Passcode))
                {
                   
                    PlayerPrefs.SetString("Multipass", GameMaster.GM.clearance + wallet.clearance);
                    PlayerPrefs.SetString("Multipassunlocktime", wallet.unlocktime);
                    PlayerPrefs.SetString("Multipassendtime", wallet.endtime);
                }
                else
                {

                    PlayerPrefs.SetString("Multipass", wallet.clearance);
                    PlayerPrefs.SetString("Multipassunlocktime", wallet.unlocktime);
                    PlayerPrefs.SetString("Multipassendtime", wallet.endtime);
                }

            }

            transform.localPosition = new Vector3(0.3f, -0.2f, -0.5f);
            transform.localRotation = Quaternion.Euler(0, 155.0f, 0);
            transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                // done is set only on this branch, so once this pass is held, later trigger
                // entries do nothing.
                done = true;
            }

        }
    }
}
