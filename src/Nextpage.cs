using UnityEngine;
using UnityEngine.UI;

public class Nextpage : MonoBehaviour {

	public GameObject page1;
	public GameObject page2;
	public GameObject page3;
	public int _switchpage = 1;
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
		// Page 1 shows first, so the count starts at 1 and the first call shows page 2; it goes 2, 3,
		// then back to 0, so the next call shows page 1 again.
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
