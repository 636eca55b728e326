using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Saves the typed name and email to PlayerPrefs. Once both are non-empty, clears the stop flags on
/// the splash and the Steam middleman and restarts the splash.
/// </summary>
public class Enterinput : MonoBehaviour {
	public StartSplash startiestart;
	public Text inputname;
	public Text inputemail;
	public string mailadress;
	public string pName;
	public SteamUnetMiddleman steamy;

	public void entername(){
		pName = inputname.text;
		PlayerPrefs.SetString("PlayerName",pName);
		enterdone ();
	}

	public void enteremail(){
		mailadress = inputemail.text;
		PlayerPrefs.SetString("PlayerEmail",mailadress);
		enterdone ();
	}

	public void enterdone(){
		// Both entry methods call this, so the restart happens only after whichever of the two is
		// entered last.
		if (mailadress != string.Empty && pName != string.Empty) {
			startiestart.STAHP = false;
			steamy.stahp = false;
			startiestart.restart ();
		}
	}
}
