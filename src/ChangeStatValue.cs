/*
 * Every frame, copies one stat from the shared GameControl.control object into this object's Text,
 * choosing the stat by the game object's name.
 */
using UnityEngine;
using UnityEngine.UI;


public class ChangeStatValue : MonoBehaviour {
    private Text thisText;
    // Use this for initialization
    void Start()
    {
        thisText = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // The object's name picks the stat, so an object named "Stamina" shows
        // GameControl.control.Stamina. Any other name leaves the text unchanged.
        switch (gameObject.name)
        {
            case "Speed":
                thisText.text = GameControl.control.Speed.ToString();
                break;
            case "Stamina":
                thisText.text = GameControl.control.Stamina.ToString();
                break;
            case "Shield":
                thisText.text = GameControl.control.Shield.ToString();
                break;
            case "Health":
                thisText.text = GameControl.control.Health.ToString();
                break;
        }
    }
}
