using UnityEngine;

public class MenuClickerSound : MonoBehaviour
{
    public AudioClip click;
    public AudioSource audio;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Plays on every left click anywhere, not just over buttons.
        if (Input.GetMouseButtonDown(0))
        {
            audio.Play();
        }
    }
}
