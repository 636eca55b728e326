/*
 * Switches a post-processing volume between quality profiles and an underwater profile. Start
 * registers this component with the SettingsControl on the GameControl-tagged object and schedules
 * Qualitychange ten seconds later. Qualitychange maps Quality 3, 2 and 1 to post1, post2 and post3
 * and remembers the choice in Current, so underwateroff can restore it.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class PostProcessSettings : MonoBehaviour {
	public UnityEngine.Rendering.PostProcessing.PostProcessVolume postV;


	
	

	
		
	public UnityEngine.Rendering.PostProcessing.PostProcessProfile Current;

    public UnityEngine.Rendering.PostProcessing.PostProcessProfile post1;
	public UnityEngine.Rendering.PostProcessing.PostProcessProfile post2;
	public UnityEngine.Rendering.PostProcessing.PostProcessProfile post3;
	public UnityEngine.Rendering.PostProcessing.PostProcessProfile Underwater;
	public int numba;

	public SettingsControl settings;
	void Start() {
		Invoke("Qualitychange",10);
		
		
		settings = GameObject.FindGameObjectWithTag("GameControl").GetComponent<SettingsControl>();
		
		settings.ppsettings = this;
		
		postV = GetComponent <UnityEngine.Rendering.PostProcessing.PostProcessVolume> ();

		
}

    public void Qualitychange() {
		numba = settings.Quality;
		// Any Quality outside 1 to 3 leaves both the profile and Current unchanged.
		if (numba == 3) {
			postV.profile = post1;
			Current = post1;
		}
		if (numba == 2) {
			postV.profile = post2;
			Current = post2;
		}
		if (numba == 1) {
			postV.profile = post3;
			Current = post3;
		}
		
		
	}
	public void underwateron(){
		postV.profile = Underwater;
	}
	
	public void underwateroff(){
		postV.profile = Current;
	}

}
