/*
 * A turret that drives forward and turns 180 degrees about every 7 seconds. A child whose name
 * contains "sight" acts only as a detection trigger, pointing the main turret at the player or
 * enemy that entered it. While a target is detected, the turret aims its body, raycasts forward to
 * decide whether to shoot and counts fire_Rate down. When shoot is set and fire_Rate drops below
 * 1, it plays a sound, spawns a projectile and resets fire_Rate to 3. That gives one shot per
 * second of detection.
 */
using UnityEngine;
using UnityEngine.Audio;

public class Turret : MonoBehaviour {
  public Transform Player;
  public Turret main;
  public GameObject Turret_body;
  public Turret_Core Turret_core;

  public bool shoot = false;
  public bool detected = false;

  public Transform bullet_spawn_point;
  public Rigidbody projectile;

  public float speed = 50f;
  public float bullet_lifetime = 2f;
  public float turret_Speed = 4f;
  public float fire_Rate = 2f;

  public float rotate_Timer = 15f;

  float aimacc;
  RaycastHit hit;

  // get a reference to our main audio mixer so we can play our AudioClips through it
  public AudioMixer mixer;
  // declare a reference to our AudioSource component so we can set its maxDistance property
  AudioSource source;

  [HeaderAttribute("Audio")]
  public float maxDistance = 45f;

  void Start () {
    // find our mixer asset. Must be a resource in a Resources directory
    this.mixer = Resources.Load("/Sounds/Assets/Mixers/Default/") as AudioMixer;
    this.source = this.gameObject.GetComponent<AudioSource>();
    // Linear rolloff makes the turret silent beyond maxDistance, 45 units by default.
    source.maxDistance = maxDistance;
    source.rolloffMode = AudioRolloffMode.Linear;
    source.volume = .5f;
  }

  void FixedUpdate () {
    // Sight children skip movement and firing; they act only through their trigger handlers on
    // main.
    if (gameObject.name.Contains("sight")) {
      return;
    }
    transform.Translate (Vector3.forward * turret_Speed * Time.deltaTime);

    rotate_Timer -= 2f * Time.deltaTime;

    if (rotate_Timer < 1f) {
      transform.Rotate (Time.deltaTime, 180, 0);
      rotate_Timer = 15f;
    }

    Vector3 fwd = bullet_spawn_point.transform.forward * 100f;

    if (detected && Player != null) {
      Turret_body.transform.LookAt (Player.transform);

      // Without any raycast hit, shoot keeps its previous value.
      if (Physics.Raycast (bullet_spawn_point.transform.position, fwd, out hit)) {
        if (hit.collider.tag == "MyPlayer" || hit.collider.tag == "Enemy" || hit.collider.tag == "Enemybody") {
          Debug.DrawRay (transform.position, fwd, Color.green);
          shoot = true;
        } else {
          Debug.DrawRay (transform.position, fwd, Color.red);
          shoot = false;
        }
      }
    }

    if (detected == true) {
      fire_Rate -= 2f * Time.deltaTime;
    }

    if (shoot == true && fire_Rate < 1f) {
      AudioManager.Instance.PlayRandomAtLocation ("ENEMY", "Turtle_Shoot", 4, this.gameObject.transform.position, 1);

      Rigidbody instance = Instantiate (projectile, bullet_spawn_point.transform.position, bullet_spawn_point.transform.rotation);

      // Spread is a random offset within plus or minus aimacc in the spawn point's local space;
      // aimacc is not assigned in this class, so it stays 0 and shots fly straight.
      instance.velocity = bullet_spawn_point.transform.TransformDirection (
          new Vector3(Random.Range(-aimacc, aimacc), Random.Range(-aimacc, aimacc), speed)
      );

      fire_Rate = 3f;
      
    }
  }
    
  void OnTriggerEnter (Collider collision) {
    if (gameObject.name.Contains ("sight")) {
      if(collision.gameObject.tag == "MyPlayer" || collision.gameObject.tag == "Enemy") {
        main.Player = collision.transform;
        main.detected = true;
      }
    }
  }

  void OnTriggerExit (Collider collision) {
    if (gameObject.name.Contains ("sight")) {
      if(collision.gameObject.tag == "MyPlayer" || collision.gameObject.tag == "Enemy") {
        // Leaving the sight clears the target and shoot, but fire_Rate keeps its partial countdown
        // for the next detection.
        main.Player = null;
        main.detected = false;
        main.shoot = false;
      }
    }
  }

  public void die() {
    Turret_core.Die(); 
  }
}
