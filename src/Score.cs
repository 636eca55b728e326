using UnityEngine;

public class Score : MonoBehaviour
{
    public float points;

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    /// <summary>
    /// Points only accumulate; amt is added as given, so negative values lower the score.
    /// </summary>
    public void KillConfirmed(float amt)
    {
        points += amt;
    }

}
