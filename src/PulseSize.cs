/*
 * Animates a pulse by growing its scale each frame and snapping back to the starting scale. An
 * object named PulseClear grows slowly up to SizeRange above its start scale, then repeats
 * indefinitely. Any other object follows the player taken from its BulletName and grows by
 * MoveSpeedlarge per second. Each time it wraps past SizeRangelarge, it plays particles and a
 * sound, and it destroys itself after the third wrap.
 */
using UnityEngine;

public partial class PulseSize : MonoBehaviour
{
  public float journeyLength;
  public float startTime;
  public float rotate = 1f;

  public float SizeRange = .1f;
  public float SizeRangelarge = 10f;
  public float MoveSpeedsmall = .05f;
  public float MoveSpeedlarge = 10f;
  private Vector3 Scale, Scale2, Scale3;

  public GameObject player;

	public int pulse;
	public string pName;


  public ParticleSystem pulseparticle;
  void Start()
  {
    if (gameObject.name != "PulseClear")
    {
		pName = GetComponent<BulletName>().Name;
      player = GetComponent<BulletName>().playerobject;
    }
    Scale = transform.localScale; 
    Scale2 = new Vector3(Scale.x + SizeRange, Scale.y + SizeRange, Scale.z + SizeRange);
    Scale3 = new Vector3(Scale.x + SizeRangelarge, Scale.y + SizeRangelarge, Scale.z + SizeRangelarge);

  }

  void Update()
  {
    if (gameObject.name == "PulseClear")
    {
      transform.localScale += new Vector3(MoveSpeedsmall, MoveSpeedsmall, MoveSpeedsmall) * Time.deltaTime;
      // Only x is compared; for example, start 1, range 0.1 and speed 0.05 give a reset about
      // every 2 seconds.
      if (transform.localScale.x > Scale2.x)
      {
        transform.localScale = Scale;
      }
    }
    else
    {
      transform.position = player.transform.position;
      transform.localScale += new Vector3(MoveSpeedlarge, MoveSpeedlarge, MoveSpeedlarge) * Time.deltaTime;
      if (transform.localScale.x > Scale3.x)
      {
        pulseparticle.Play(true);
			AudioManager.Instance.PlayRandomAtLocation("WPN", "PulseClear", 4, gameObject.transform.position, 0f);
				transform.localScale = Scale;
        pulse++;
      }
    }


    if (pulse == 3)
    {
			AudioManager.Instance.Stop("WPN", "PulseClear");
            Destroy(gameObject);
    }
  }
}
