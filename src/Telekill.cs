using System.Collections.Generic;
using UnityEngine;

public class Telekill : MonoBehaviour {

	public Collider[] colliders;
	public LayerMask enemyLayer;
	public float damage = 100f;
	public float radius = 10f;
	public string Username;
	HashSet<PlayerStats> damaged = new HashSet<PlayerStats>();


	// Start is called before the first frame update
	void Start() {
		// Bit mask for the Enemy layer, so layer 8 would give 256.
		enemyLayer = 1 << LayerMask.NameToLayer("Enemy");
		Username = transform.root.GetComponent<BulletName>().Name;

	}

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Enemy" || other.gameObject.tag == "MyPlayer") {

			// return if this collides with bullet's parent
			if (other.transform.root.gameObject.name == Username) {
				return;
			}

			// Each root found but the thrower's is damaged once over the blast, however many of its
			// colliders are in the radius.
			colliders = Physics.OverlapSphere(transform.position, radius);
			foreach (Collider hit in colliders) {
				PlayerStats playerStats = hit.transform.root.GetComponent<PlayerStats>();
				if (playerStats != null && hit.transform.root.gameObject.name != Username && damaged.Add(playerStats)) {
					playerStats.ricochet = true;
					playerStats.combo = true;
					playerStats.survival = true;
					playerStats.TakeDamage((int)damage, Username, "Bullet(Clone)");

					Vector3 direction = hit.transform.root.position - transform.position;
					// Knockback is a third of the damage, capped at 15: 100 damage gives 33.3,
					// clamped to 15.
					float power = Mathf.Clamp(damage / 3f, 0f, 15f);
					playerStats.AddImpact(direction, power);
				}
			}
		}
	}
}
