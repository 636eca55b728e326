/*
 * Starts playing the assigned movie texture once, when the component starts.
 */
using UnityEngine;

public class Playvideo : MonoBehaviour {
	public MovieTexture movie;
	AudioSource audio;
	void Start () {
       movie.Play();
	}
}
