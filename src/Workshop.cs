/*
 * Cycles a material's emission map through the textures in order, waiting Delay seconds before
 * each swap, in one coroutine that keeps repeating full passes while changeTextures is true.
 */
using UnityEngine;
using System.Collections;

public class Workshop : MonoBehaviour {

	public Material mat;
	public bool changeTextures = true;
	public float Delay = 0.5f;
	public Texture2D[] textures = new Texture2D[1];
	
	// Use this for initialization
	void Start () {
		StartCoroutine(change());
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	IEnumerator change()
	{
		while (changeTextures == true)
		{
			// An empty array ends the coroutine at once.
			if (textures.Length == 0)
			{
				yield break;
			}
			
			int i;
			for (i = 0; i < textures.Length; i++)
			{
				yield return new WaitForSeconds(Delay);
				mat.SetTexture("_EmissionMap" , textures[i]);
			}
			if (i > textures.Length)
			{
				i = 0;
			}
		}
		
	}
	
}
