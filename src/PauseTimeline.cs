/*
 * Debug keys for a PlayableDirector: End enables it, while PageDown, PageUp and Home set the root
 * playable's speed to 0, 1 and -1 to pause, play forward or play backward.
 */
using UnityEngine;
using UnityEngine.Playables;

public class PauseTimeline : MonoBehaviour {
    public PlayableDirector director;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.End))
        {
            director.enabled = true;
        }

        if (Input.GetKeyDown(KeyCode.PageDown))
        {
            director.playableGraph.GetRootPlayable(0).SetSpeed(0);
        }

        if (Input.GetKeyDown(KeyCode.PageUp))
        {
            director.playableGraph.GetRootPlayable(0).SetSpeed(1);
        }

        if (Input.GetKeyDown(KeyCode.Home))
        {
            director.playableGraph.GetRootPlayable(0).SetSpeed(-1);
        }
    }
}
