/*
 * Startup loader that fills the static data tables. Awake picks the path. With isLoadLocal set, it
 * parses the bundled JSON, pre-creates pools of hidden objects, raises isGetData and disables its
 * own GameObject. Otherwise a coroutine downloads each entry of arrLinkNeedLoad in turn and hands
 * the text to setupData by index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

public class GetDataFromDropbox : MonoBehaviour {
	/// <summary>
	/// Static flag other code can poll; in this code it is set to true only at the end of
	/// loadDataLocal.
	/// </summary>
	public static bool isGetData = false;
	public Transform PoolAll;


	const string linkEnemyBase = "https://data.example/EnemyBase.json?dl=1";
	const string linkInfoMap1 = "https://data.example/InfoMap01.json?dl=1";

	int numGoldMax = 30;
	int numGoldOwl = 1;

	Vector3 vtRoomPool = new Vector3(99,99,99);

	/// <summary>
	/// These two arrays run in parallel. setupData maps position 0 to enemy data and position 1 to
	/// stage data, so their order must stay in step.
	/// </summary>
	string[] arrLinkNeedLoad = new string[]{linkEnemyBase, linkInfoMap1};
	string[] nameLinkNeedLoad = new string[]{"EnemyBase", "InfoMap1"};



	public bool isLoadLocal = true;


	void Awake() {

		if(isLoadLocal) {
			
			loadDataLocal ();

		}
		else
			StartCoroutine ("startWaitLoadData");

	}



	void Update() {
		//  Update is called once per frame


	}


	void loadDataLocal (){
		
		DataEnemys.getJsonDataEnemys ();
		DataMap1.getJsonDataStages ();
		DataText.getJsonDataText ();

		LoadDataInGame ();
		isGetData = true;
		gameObject.SetActive (false);

	}



	IEnumerator startWaitLoadData() {

		string infoLoad = string.Empty;

		//tao url link load Style Json
		if (arrLinkNeedLoad != null && arrLinkNeedLoad.Length > 0)
		{
			for (int i = 0; i < arrLinkNeedLoad.Length; i++) {

				infoLoad = nameLinkNeedLoad [i];
				WWW www = new WWW (arrLinkNeedLoad[i]);
				// Waits for each download to finish before the next request, so the files load one
				// after another.
				yield return www;

				string jsonData = string.Empty;
				if (string.IsNullOrEmpty (www.error)) {

					jsonData = Encoding.UTF8.GetString( www.bytes, 0, www.bytes.Length );
					setupData (i, jsonData);

				}
				else {
					Debug.Log ("WWW Error: " + www.error);
				}
				Debug.Log(jsonData);
			}
		}
	}

	void setupData(int indexDataInto, string jsonData) {
		switch (indexDataInto) {
		case 0:
				DataEnemys.loadInfoJonData (jsonData);
				break;
		case 1:
				DataMap1.loadDataFromJson (jsonData);
				break;
		default:
			break;
		}
	}










	void LoadDataInGame() {



		LoadEnemys ("Gem", 10);
		LoadEnemys ("Gold", numGoldMax);
		LoadEnemys ("Pig", 20);
		LoadEnemys ("Alpaca", 20);
		LoadEnemys ("Bee", 10);
		LoadEnemys ("Bird", 10);
		LoadEnemys ("Buffalow", 20);
		LoadEnemys ("Chick", 20);
		LoadEnemys ("Cow", 20);
		LoadEnemys ("Crow", 10);
		LoadEnemys ("Owl", 10);
		LoadEnemys ("Vampire", 10);


		LoadEnemys ("IronPig", 2);

	}


	public void LoadEnemys(string nameEnemy, int numEnemy) {
		GameObject goLoad = Resources.Load("Prefabs/" + nameEnemy) as GameObject;
		// The pool parent is the PoolAll child named like the prefab; if no such child exists,
		// Find returns null and the clones end up at the scene root.
		Transform trpoolme = PoolAll.Find (nameEnemy);

		for (int i = 0; i < numEnemy; i++) {

			GameObject goEnemy = GameObject.Instantiate (goLoad, vtRoomPool, Quaternion.identity);
			goEnemy.name = nameEnemy;
			goEnemy.transform.parent = trpoolme;
			goEnemy.SetActive (false);
			if (nameEnemy == "Gem") {
				// Random.Range with int arguments excludes its upper bound, so each gem gets a
				// sprite id from 58 to 61.
				goEnemy.GetComponent<tk2dSprite>().SetSprite(UnityEngine.Random.Range(58, 62));

			}

		}
	}
}
