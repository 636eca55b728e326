/*
 * Roams a guard between random points unless guardcollision is set. It picks a new target every 2
 * seconds and steers its rigidbody velocity toward it. Players touching it take 50 damage on entry
 * and on every physics step they stay. A bullet, or the round timer running out while something
 * stays inside, detaches the explosion so it survives. It then destroys the parent object.
 */
using UnityEngine;

public partial class Triangle_Guard : MonoBehaviour {

//positions for AI to roam to.
 public Transform [] movetopoints;
 int index;
 public Transform Triangle;
 private bool shouldmove;
 private Vector3 area;
 public Rigidbody rbody;
 public ParticleSystem Explosion;
 public bool guardcollision;

	// Use this for initialization
	void Start () {
		if (guardcollision == false) {
            Invoke("move", 2.0f);
		}
	}
	
	// Update is called once per frame
	void Update () {
	if (shouldmove == true && guardcollision == false) 
        {          
	          Vector3 directions = area - transform.position;
                  // Velocity scales with distance, so the guard slows near the point: 10 units
                  // away at 0.02 s per frame gives speed 10.
                  rbody.velocity = directions * 50 * Time.deltaTime;
		}

	}

   public void move()
    {
		shouldmove = true;
		// The integer Random.Range excludes its upper bound, so the index stays within
		// movetopoints.
		index = Random.Range(0, movetopoints.Length);
		area = movetopoints[index].transform.position;
  		Invoke("move", 2.0f);

    }

	public void OnTriggerStay (Collider col)
	{
  		if(col.tag == "MyPlayer")
          {
            col.gameObject.GetComponent<PlayerStats>().TakeDamage(50,"Map","Bullet(Clone)"); 
          }

      if(col.tag == "Bullet" || GameMaster.GM.roundTimer <= 0f )
          { 
        Explosion.gameObject.SetActive(true);
       	// Unparenting keeps the explosion alive when the parent is destroyed on the next line.
       	Explosion.transform.parent = null;
		Destroy(transform.parent.gameObject);
          } 
	}

	public void OnTriggerEnter (Collider col)
	{
  		if(col.tag == "MyPlayer")
    	{
      		col.gameObject.GetComponent<PlayerStats>().TakeDamage(50,"Map","Bullet(Clone)"); 
    	} 
      if(col.tag == "Bullet" )
          { 
        Explosion.gameObject.SetActive(true);
       	Explosion.transform.parent = null;
		Destroy(transform.parent.gameObject);
          } 
	}
}
