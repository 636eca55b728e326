/*
 * Runs a timed goal zone for a chip-carrying mode. While on, FixedUpdate counts goaltimer down
 * from 60 seconds and shows it as mm:ss. When it runs out, it asks the game mode to move the goal.
 * OnTriggered scores a carried chip, crediting up to three names the chip recorded. It then has
 * the game mode detach the chip and move both chip and goal. After that, hasscored blocks further
 * scores, and nothing here clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchdownGoal : MonoBehaviour {
	private int index;
	public Text Number;
	public string Name;
	public string Name2;
	public string Name3;
	public ParticleSystem scored;
	public PlayerBase scoring;
	public Gamemodes gmode;
	public GameObject chipspawn;
	public bool fastscoremulti;

	public bool on;
	public GameObject goalshit;
	public bool hasscored;

	public float goaltimer = 60;

	public int range = 100;

	/// <summary>
	/// Setting onoff mirrors the flag onto goalshit's active state; writing on directly skips that.
	/// </summary>
	public bool onoff
	{
		get { return on; }
		set
		{
			on = value;
			if (on == true)
			{
				goalshit.SetActive(true);
			}
			else
			{
				goalshit.SetActive(false);
			}
		}
	}

	private void FixedUpdate()
	{
		if (!on)
		{
			return;
		}

		if (scoring == null)
		{
			scoring = GameMaster.GM.pbase;
		}

		// With goaltimer at 75.4, minutes is "01" and seconds is "15".
		string minutes = Mathf.Floor(goaltimer / 60).ToString("00");
		string seconds = Mathf.Floor(goaltimer % 60).ToString("00");

		Number.text = minutes + ":" + seconds;

		goaltimer -= Time.deltaTime;

		if (goaltimer <= 0f)
		{
			goaltimer = 60f;
			GameMaster.GM.gmode.movegoalarea();
		} 
	}

	public void movetoarea(Vector3 area)
	{
		transform.position = area;
		Name = null;
		Name2 = null;
		Name3 = null;
		fastscoremulti = false;
	}

	public void OnTriggered(Collider col)
	{
		if (col.gameObject.tag == "Chip" && hasscored == false)
		{
			Touchdownchip Chip = col.gameObject.GetComponentInChildren<Touchdownchip>();

			if (Chip.pickedup)
			{
				Name = Chip.Name;
				Name2 = Chip.Name2;
				Name3 = Chip.Name3;

				score();
				GameMaster.GM.gmode.detach();
				GameMaster.GM.gmode.movechiparea();
				scored.Play();
				GameMaster.GM.gmode.movegoalarea();
				hasscored = true;
			}

		}
	}

	public void score()
	{
		// Scoring within the first 15 seconds of the 60-second countdown sets the fast-score flag,
		// which only the carrier's registration receives; movetoarea clears it.
		if (goaltimer >= 45f)
		{
			fastscoremulti = true;
		}

		scoring.CmdRegisterKill(Name, fastscoremulti, true, true); // chip name, fastscore multi, red team, chip carrier

		// Assist and third names are skipped when empty, so a solo carry registers one kill.
		if (string.IsNullOrEmpty(Name2) == false)
		{
			print(Name2);
			scoring.CmdRegisterKill(Name2, false, false, true); // chip name, fastscore multi, red team, chip assist
		}

		if (string.IsNullOrEmpty(Name3) == false)
		{
			print(Name3);
			scoring.CmdRegisterKill(Name3, false, false, false); // chip name, fastscore multi, red team, non
		}
	}


}
