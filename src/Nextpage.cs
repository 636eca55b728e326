using UnityEngine;
using UnityEngine.UI;

public class Nextpage : MonoBehaviour {

	public GameObject page1;
	public GameObject page2;
	public GameObject page3;
	public int _switchpage;
	// Use this for initialization
	void Start () {
		page2.SetActive(false);
		page3.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void switchpage()
	{
		// Goes 1, 2, 3, then back to 0, so the next call shows page 1 again.
		_switchpage++;
		if ( _switchpage == 1)
		{
			page1.SetActive(true);
			page2.SetActive(false);
			page3.SetActive(false);
		}
		if (_switchpage == 2)
		{
			page1.SetActive(false);
			page2.SetActive(true);
			page3.SetActive(false);
		}
		if (_switchpage == 3)
		{
			page1.SetActive(false);
			page2.SetActive(false);
			page3.SetActive(true);
			_switchpage = 0;
		}
	}
}
