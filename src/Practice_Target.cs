using UnityEngine;

public class Practice_Target : MonoBehaviour
{
    public MeshRenderer meshrender;
    public SphereCollider scol;
    public BoxCollider bcol;
    public ParticleSystem particles;

    // Start is called before the first frame update
    void Start()
    {
        meshrender = gameObject.GetComponent<MeshRenderer>();
        scol = gameObject.GetComponent<SphereCollider>();
        bcol = gameObject.GetComponent<BoxCollider>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// A Bullet-tagged object, whether it enters the trigger or hits a solid collider, hides the
    /// target and brings it back after 60 seconds.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (col.tag != "Bullet")
        {
            return;
        }
        meshrender.enabled = false;
        scol.enabled = false;
        bcol.enabled = false;
        particles.Play(true);
        print(particles);
        Invoke("turnon", 60f);
    }

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag != "Bullet")
        {
            return;
        }
        meshrender.enabled = false;
        scol.enabled = false;
        bcol.enabled = false;
        particles.Play(true);
        Invoke("turnon", 60f);
    }

    /// <summary>
    /// This shows the target again, turns its sphere and box colliders back on and replays the
    /// particles.
    /// </summary>
    public void turnon()
    {
        meshrender.enabled = true;
        scol.enabled = true;
        bcol.enabled = true;
        particles.Play(true);
    }
}
