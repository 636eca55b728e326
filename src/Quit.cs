/*
 * Quits the game: kills the process in builds, calls Application.Quit in the editor.
 */
using UnityEngine;
using System.Diagnostics;

public class Quit : MonoBehaviour {

	public void Quit_Game () {
				if (!Application.isEditor)
        {
            Process.GetCurrentProcess().Kill();
        }
        else
        {
            Application.Quit();
        }
		
	}
}
