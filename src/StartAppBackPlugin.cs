/*
 * Loads an ad at start; on Escape release, quits only when StartAppWrapper.onBackPressed, given
 * this object's name, returns false.
 */
using UnityEngine;

public class StartAppBackPlugin : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		StartApp.StartAppWrapper.loadAd();
	}
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyUp (KeyCode.Escape) && !StartApp.StartAppWrapper.onBackPressed(this.gameObject.name)) {
			exit();
		}
	}
	
	private void exit(){
		Application.Quit();
	}
}
