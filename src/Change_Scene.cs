/*
 * Loads a scene by build index when canstart allows it. It saves via GameControl unless the object
 * is ExitButton or has a loading object. Scene 1 turns on the tagged Loading object and destroys
 * the tagged GameControl object. Finally the object's whole root hierarchy is re-parented and
 * destroyed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class Change_Scene : MonoBehaviour
{
    public GameObject loadingobj;
    public Transform postprocessObj;
    public bool canstart = true;




    public void ChangeToScene(int sceneToChangeTo)
    {

        if (canstart == false)
        {

            return;
        }
        if (gameObject.name != "ExitButton" && loadingobj == null)
        {
            GameControl.control.Save();
        }





        if (loadingobj != null)
        {

            loadingobj.SetActive(true);


        }

        if (sceneToChangeTo == 1)
        {
            GameObject load = GameObject.FindGameObjectWithTag("Loading");
            if (load != null)
            {
                load.GetComponent<Loading>().turnon();
            }


            Destroy(GameObject.FindGameObjectWithTag("GameControl"));
        }

        SceneManager.LoadScene(sceneToChangeTo);

        // Runs after LoadScene has been called, because a single-mode load in Unity takes effect
        // later, not immediately.
        transform.root.parent = postprocessObj;

        Destroy(transform.root.gameObject);







    }
}
