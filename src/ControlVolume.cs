using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;


/// <summary>
/// Expects a Slider on the same object, cached at Start.
/// </summary>
public class ControlVolume : MonoBehaviour {

    public AudioSource camAudio;
    private Slider thisSlider;
    // Use this for initialization
    void Start()
    {
        thisSlider = GetComponent<Slider>();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
