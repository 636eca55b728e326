/*
 * Drives a chip that starts as a hostile virus and becomes carryable once its health reaches zero.
 * While loose with health left, it counts timer down toward a game-mode virus attack on its
 * target. It also deals 200 damage to any player who touches it and drops to zero health when hit
 * by a bullet during an attack. At zero health, a touching player makes the game mode attach it.
 * attach pins it to that player's chest each LateUpdate and shifts the carrier names down, and the
 * carrier's death makes the game mode detach it. detatch and reset restore the 50 health, 5-second
 * timer and defensive look.
 */
using UnityEngine;

public partial class Touchdownchip : MonoBehaviour {
	public string Name;
	public string Name2;
	public string Name3;
	public bool pickedup;
	public bool mainplayer;
	public PlayerStats stats;
	public PlayerBase pbase;
	public Gamemodes gmode;
	public GameObject Attachedplayer;
	public GameObject Arrow;
	public bool stickem;
	public GameObject chest;
	public Transform Virus;
	public float timer;
	public bool attacking;
	public Transform attackprogram;
	public AttackVirus virusprotocol;
	public Material bodycolor;
	public SpriteRenderer attack;
	public SpriteRenderer defense;
	public SpriteRenderer neutral;

	private float health = 50f;
	private Vector3 positioning, rotationing;
   
	public void Awake()
	{
	}

	public void LateUpdate() {
		if (stickem)
		{
			// LateUpdate runs after animation, so this reads the chest position already updated
			// for the current frame.
			transform.root.position = new Vector3(chest.transform.position.x, chest.transform.position.y, chest.transform.position.z);
			Virus.localPosition = positioning;
			// Rotation is the carrier's local Euler angles plus the offset set in attach, for
			// example +55, +200, +0.
			transform.root.localEulerAngles = new Vector3(Attachedplayer.transform.localEulerAngles.x + rotationing.x, Attachedplayer.transform.localEulerAngles.y + rotationing.y, Attachedplayer.transform.localEulerAngles.z + rotationing.z);
		}
		else
		{
			Virus.localPosition = Vector3.zero;
			// When loose, only the roll is zeroed; pitch and yaw are kept.
			transform.root.localEulerAngles = new Vector3(transform.root.localEulerAngles.x, transform.root.localEulerAngles.y, 0);
		}

		if (pickedup) {
			if(stats.currentHealth <=0 || stats.dead) {
				GameMaster.GM.gmode.detach();
				health = 50f;
			}
		} else {
			if (virusprotocol.target != null) {
				if(health > 0f) {
					if (timer > 0f) {
						timer -= Time.deltaTime;
					}

					// Once timer reaches zero, the attack call repeats each frame while the target
					// and health remain.
					if(timer <= 0f) {
						attackprogram.GetComponent<MeshRenderer>().enabled = false;
						GameMaster.GM.gmode.VirusAttack(virusprotocol.objectinlist);
					}
				}
			} 
		}
	}

	public void moveto(Vector3 area) {
		reset();
		transform.root.position = area;
	}

	public void OnTriggerEnter(Collider collision) {
		// Zero health means the chip was disarmed; only then can an unattached player trigger
		// pickup.
		if (health <=0) {
			if(collision.gameObject.tag == "MyPlayer" && pickedup == false) {
				collision.gameObject.GetComponent<Gamemodes>().attach(GameMaster.GM.myNymber);
			}
		}
		else {
			if (collision.gameObject.tag == "MyPlayer") {
				collision.gameObject.GetComponent<PlayerStats>().TakeDamage(200, "Map", "BOOM");
				virusprotocol.target = null;
			}

			// A bullet disarms the chip only while attacking is set; that also clears the target
			// and the countdown.
			if(collision.tag == "Bullet" && attacking)
			{
				attack.enabled = false;
				defense.enabled = false;
				neutral.enabled = true;
				attackprogram.GetComponent<MeshRenderer>().enabled = false;
				bodycolor.color = Color.white;
				health = 0f;
				virusprotocol.target = null;
				timer = 0f;
			}
		}
	}

	public void attach(int grabber) {
		virusprotocol.target = null;
		GameMaster.GM.gmode.pickedupchip = true;
		Attachedplayer = GameMaster.GM.players[grabber].gameObject;
		pbase = Attachedplayer.GetComponent<PlayerBase>();
		string grabbername = Attachedplayer.name;
		mainplayer = Attachedplayer.GetComponent<MyPlayer_Control>().Identity;
		// A kinematic body and trigger collider let the chip ride the carrier without physics
		// pushing either.
		transform.root.GetComponent<Rigidbody>().isKinematic = true;
		transform.root.GetComponent<BoxCollider>().isTrigger = true;
		chest = Attachedplayer.transform.Find("Player/Soldier/Hips/Abdomen/Spine/Chest").gameObject;
		positioning = new Vector3(0.3f, 1.5f, 0.25f);
		rotationing = new Vector3(55f, 200f, 0f);
		stats = Attachedplayer.GetComponent<PlayerStats>();
		stickem = true;

		// Names form a carrier history: with Name A and Name2 B, a grab by C gives Name C, Name2
		// A, Name3 B; a regrab by the current carrier A leaves all three unchanged.
		if (Name2 != null && Name2 != grabbername && Name != grabbername)
		{
			Name3 = Name2;
		}


		if (Name != null && Name != grabbername)
		{
			Name2 = Name;
		}


		Name = grabbername;
		if (mainplayer == true) {
			Arrow.SetActive(false);
		}
		pickedup = true;
	}

	public void detatch() {
		attack.enabled = false;
		defense.enabled = true;
		neutral.enabled = false;
		attackprogram.GetComponent<MeshRenderer>().enabled = true;
		bodycolor.color = Color.red;
		health = 50f;
		timer = 5f;
		attacking = false;
		GameMaster.GM.gmode.pickedupchip = false;
		transform.root.GetComponent<Rigidbody>().isKinematic = false;
		transform.root.GetComponent<BoxCollider>().isTrigger = false;
		if (mainplayer == true) {
			Arrow.SetActive(true);
		}
		stats = null;
		Attachedplayer = null;
		pickedup = false;
		stickem = false;
    }

	/// <summary>
	/// Unlike detatch, reset clears the names but leaves the attachment, physics state and arrow as
	/// they are.
	/// </summary>
	public void reset() {
		attack.enabled = false;
		defense.enabled = true;
		neutral.enabled = false;
		attackprogram.GetComponent<MeshRenderer>().enabled = true;
		bodycolor.color = Color.red;
		health = 50f;
		timer = 5f;
		attacking = false;
		Name = null;
		Name2 = null;
		Name3 = null;
		pickedup = false;
	}

}
