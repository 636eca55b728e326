/*
 * Unlocks gear buttons from the saved clearance. In Awake it reads the Multipass PlayerPrefs
 * string; when that string contains Access, every weapon button becomes interactable and the
 * multipass image is shown fully opaque. Otherwise the buttons are disabled and the image is
 * dimmed to alpha 0.2. Start reads the string again but applies nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultipassGearUnlocks : MonoBehaviour
{
    public string Access;
    public string clearance;
    [SerializeField]
    Button[] weapons;
    [SerializeField]
    Image multipass;
    
    // Start is called before the first frame update
    void Start()
    {
        clearance = PlayerPrefs.GetString("Multipass");
            multipass = transform.GetChild(0).GetComponent<Image>();
    }
    private void Awake()
    {
        clearance = PlayerPrefs.GetString("Multipass");
        if (multipass == null)
        {
            multipass = transform.GetChild(0).GetComponent<Image>();

        }

        if (clearance != string.Empty)
        {
        if (clearance.Contains(Access))
        {
            foreach (Button button in weapons)
            {
                button.interactable = true;
            }

            // Color is a struct, so a copy is changed and assigned back; setting multipass.color.a
            // directly would not compile.
            Color color = multipass.color;
            color.a = 1;
            multipass.color = color;


        }
        else {
            foreach (Button button in weapons)
            {
                button.interactable = false;
            }

            Color color = multipass.color;
            color.a = 0.2f;
            multipass.color = color;
        }
        }
        else
        {

            foreach (Button button in weapons)
            {
                button.interactable = false;
            }

            Color color = multipass.color;
            color.a = 0.2f;
            multipass.color = color;
        }
    }
}
