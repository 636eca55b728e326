/*
 * Counts Bullet_Lifetime down by frame time and destroys its GameObject once it reaches zero, 2.5
 * seconds by default.
 */
using UnityEngine;
using UnityEngine.UI;

public class Particle_Death : MonoBehaviour {
	Image Hitmark;
	GameObject MyPlayer;
	public float Bullet_Lifetime = 2.5f;

	void Start () {
	
	}
	void Update () {
		Bullet_Lifetime -= Time.deltaTime;
		if(Bullet_Lifetime <= 0)
		{
			Explode();
		}
	}

	void Explode()
	{
		Destroy(gameObject);
	}
}
