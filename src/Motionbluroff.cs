using UnityEngine;

public class Motionbluroff : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // M disables motion blur and N enables it; the component must be on this object.
        if (Input.GetKeyDown(KeyCode.M))
        {
            transform.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().enabled = false;
        }
        if (Input.GetKeyDown(KeyCode.N))
        {
            transform.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().enabled = true;
        }
    }
}
