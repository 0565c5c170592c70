using UnityEngine;

public class SettingManager : MonoBehaviour {

	// Use this for initialization
	void Awake () 
	{
		MakeInstance ();
	}

	void MakeInstance()
	{
	
	}

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
