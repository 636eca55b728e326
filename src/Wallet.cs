/*
 * Eleven seconds after Start, reads a timed pass from PlayerPrefs for an object tagged MyPlayer
 * and turns the stored end time into whole days left. When no full day remains it clears the
 * stored pass; otherwise it announces the days left, switches on the pass objects whose codes
 * appear in the clearance string, and copies that string to GameMaster.GM. Update runs the day
 * count once more, guarded by done, while Days is 0 and no pass object is set. warning shows a
 * message that warningoff blanks eight seconds later.
 */
using UnityEngine.UI;
using UnityEngine;

public class Wallet : MonoBehaviour
{

	public Transform multipass;
	public string clearance;
	public string unlocktime;
	public string endtime;
	public System.DateTime unlocktimer;
	public System.DateTime endtimer;

	public int Days;
	public Text Requirementwarning;

	public Transform MultipassR;
	public Transform MultipassB;
	public Transform MultipassG;
	public Transform MultipassZ;
	public Transform MultipassO;
	public bool done;

	// Use this for initialization
	void Start()
	{

		// Invoke finds StartforReal by its name string, so renaming that method breaks this call.
		Invoke("StartforReal", 11f);
	}

	void StartforReal()
	{
		// Objects without the MyPlayer tag never read or change the stored pass.
		if (gameObject.tag != "MyPlayer")
		{
			return;
		}

		clearance = PlayerPrefs.GetString("Multipass");
		unlocktime = PlayerPrefs.GetString("Multipassunlocktime");
		endtime = PlayerPrefs.GetString("Multipassendtime");


		if (Days == 0 && multipass == null && endtime != string.Empty)
		{
			// Convert.ToDateTime parses with the current culture, so the saved strings must be in
			// a format it accepts or this throws.
			unlocktimer = System.Convert.ToDateTime(unlocktime);
			endtimer = System.Convert.ToDateTime(endtime);

			var result = endtimer - System.DateTime.Now;
			// TimeSpan.Days truncates toward zero: 1 day 20 hours gives 1, while 20 hours gives 0
			// and counts as expired below.
			Days = result.Days;
			if (Days <= 0)
			{
				multipass = null;
				clearance = string.Empty;
				PlayerPrefs.SetString("Multipass", clearance);
				// Here Days lies between 0 and -7, so the expiry notice appears only within about
				// a week of the end time; older passes are cleared with no message.
				if (Days > -8)
				{
					warning("Multipass expired");
				}
			}
			else
			{
				warning("Multipass " + Days + "\n days remaining");

				// The checks run in order and each match overwrites multipass, so a clearance
				// holding both "r1" and "g1" shows both objects but keeps MultipassG; "z1" turns
				// the other four off and wins.
				if (clearance.Contains("r1"))
				{
					MultipassR.gameObject.SetActive(true);
					multipass = MultipassR;
					GameMaster.GM.clearance = clearance;
				}

				if (clearance.Contains("b1"))
				{
					MultipassB.gameObject.SetActive(true);
					multipass = MultipassB;
					GameMaster.GM.clearance = clearance;
				}

				if (clearance.Contains("g1"))
				{
					MultipassG.gameObject.SetActive(true);
					multipass = MultipassG;
					GameMaster.GM.clearance = clearance;
				}

				if (clearance.Contains("o1"))
				{
					MultipassO.gameObject.SetActive(true);
					multipass = MultipassO;
					GameMaster.GM.clearance = clearance;
				}

				if (clearance.Contains("z1"))
				{
					MultipassR.gameObject.SetActive(false);
					MultipassG.gameObject.SetActive(false);
					MultipassB.gameObject.SetActive(false);
					MultipassO.gameObject.SetActive(false);
					MultipassZ.gameObject.SetActive(true);
					multipass = MultipassZ;
					GameMaster.GM.clearance = clearance;
				}
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (Days == 0 && multipass == null && endtime != string.Empty && done == false)
		{
			unlocktimer = System.Convert.ToDateTime(unlocktime);
			endtimer = System.Convert.ToDateTime(endtime);

			var result = endtimer - System.DateTime.Now;

			Days = result.Days;
			if (Days == 0)
			{
				multipass = null;
				clearance = string.Empty;
				PlayerPrefs.SetString("Multipass", clearance);
				if (Days > -8)
				{
					warning("Multipass expired");
				}
			}
			else
			{
				warning("Multipass " + Days + "\n days remaining");
			}
			// done limits this block to one run, even if Days stays 0 and multipass stays null.
			done = true;
		}
	}


	public void warning(string message)
	{
		Requirementwarning.text = message;
		// Every call schedules its own clear, eight seconds later.
		Invoke("warningoff", 8f);
	}
	public void warningoff()
	{
		Requirementwarning.text = string.Empty;

	}




}
