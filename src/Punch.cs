/*
 * A damage box that deactivates itself 0.2 seconds after each enable. On trigger contact, it takes
 * 150 health from the two named turret clones. Objects tagged Enemy or MyPlayer take dmg and a
 * knockback of strength 12 away from the box, credited to this root's name.
 */
using UnityEngine;

public class Punch : MonoBehaviour
{
  public GameObject punchbox;
  public Melee meleescript;
  public int dmg = 20;

  void Start()
  {

  }

  void Update()
  {

  }

  public void OnEnable()
  {

    Invoke("punchoff", 0.2f);
  }
  public void punchoff()
  {
    gameObject.SetActive(false);
  }

  void OnTriggerEnter(Collider col)
  {
    if (col.transform.root.name == "Turret_Hornet(Clone)" || col.transform.root.name == "Turret_Turtle(Clone)")
    {
      Turret_Core Tc = col.transform.root.GetComponent<Turret_Core>();
      Tc.Health -= 150;
      Tc.nadedamage = true;

    }
    if(col.tag == "Enemy" || col.tag == "MyPlayer")
    {
      PlayerStats stats = col.transform.root.GetComponent<PlayerStats>();
      stats.TakeDamage(dmg,transform.root.name, "EnforcerBullet(Clone)");
			Vector3 direction = col.transform.position - transform.position;
			stats.AddImpact(direction, 12);
    }
  }
}
