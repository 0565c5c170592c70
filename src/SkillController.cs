/*
 * Spawns a collectible power-up where an enemy fell, floats it up while it grows, and lets the
 * character collect it. Collecting sets the shared static idSkill, turns on the matching effect
 * and starts a timer that turns it off and resets idSkill to -1 and isSkill to false. CheckSkillON
 * and setTimeSkillOnGame must run first, since they fill the owned pickup ids and the durations.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillController : MonoBehaviour {
	public static SkillController instance;
	public static int idSkill = -1;
	public GameObject SNOW;
	public GameObject SKILL3;
	public GameObject SKILL4;
	public Transform allEnemy;
	private tk2dSprite spr;
	private CircleCollider2D cir2D;

	public static bool isTuyet;
	public static bool isPhanThan;

	private List<int> lstTimeSkill = new List<int>(7){0,0,0,0,0,0};
	
	private Vector3 oldPosSkill;
	private float fScale;
	private int idSkinSpawnNow;
	/// <summary>
	/// Sprite ids of the pickups the player owns; a spawn picks one at random, and that id becomes
	/// idSkill when it is collected.
	/// </summary>
	public List<int> lstSkinnOn = new List<int>();
	private int xRan;

	public void Awake(){
		if(instance == null){
			instance = this;
		}
	}
	// Use this for initialization
	void Start () {
		spr = GetComponent<tk2dSprite>();
		cir2D = GetComponent<CircleCollider2D>();
		SNOW.SetActive(false);
		SKILL3.SetActive(false);
		SKILL4.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void randomSkill(Vector3 posSkill){
		if(lstSkinnOn.Count > 0){
			fScale = 0.1f;
			idSkinSpawnNow = lstSkinnOn[Random.Range(0,lstSkinnOn.Count)];
			// The collider stays off while the pickup rises, so it can't be collected until
			// moveSkill finishes.
			cir2D.enabled = false;
			spr.SetSprite(idSkinSpawnNow);
			transform.position = posSkill;
			oldPosSkill = transform.position;
			xRan = 0;
			// Random.Range with ints excludes the upper bound, so this yields -1, 0 or 1; zero is
			// rejected so the pickup drifts left or right.
			while(xRan == 0){
				xRan = Random.Range(-1,2);
			}
			StopCoroutine("setBackSkill");
			StartCoroutine(moveSkill());
		}
	}

	private float timeShowCirSkill = 4;
	/// <summary>
	/// Runs one step per call and restarts itself each half frame until the pickup is more than 2
	/// units from its spawn point, then enables collection.
	/// </summary>
	private IEnumerator moveSkill(){
		yield return new WaitForSeconds(Time.deltaTime / 2);
		if(Vector3.Distance(oldPosSkill,transform.position) <= 2){
			transform.Translate(new Vector3(xRan,1,oldPosSkill.z) * 5 * Time.deltaTime);
			if(fScale < 1){
				// Scale starts at 0.1 and grows 0.06 a step, reaching about 1 after 15 steps.
				fScale += 0.06f;
			}
			transform.localScale = new Vector3(fScale,fScale,fScale);
			StartCoroutine(moveSkill());
		}else{
			cir2D.enabled = true;
			StartCoroutine("setBackSkill");
		}
	}

	private IEnumerator setBackSkill(){
		yield return new WaitForSeconds(timeShowCirSkill);
		transform.position = new Vector3(99,99,0);
	}

	void OnTriggerEnter2D(Collider2D other){
		if(other.gameObject.tag == "character"){
			AudioEffect.instance.playSoundEatSkill();
			idSkill = idSkinSpawnNow;
			transform.position = new Vector3(99,99,0);
			StartCoroutine(timeEndSkill());
			switch(idSkill){
			case 0:

				break;
			case 1:

				break;
			case 2:

				break;
			case 3:
				SNOW.SetActive(true);
				AudioEffect.instance.playSoundSkillSnow();
				break;
			case 4:
				SKILL3.SetActive(true);
				SKILL3.transform.position = PlayerController.instance.transform.position;
				AudioEffect.instance.playSoundSkillPhanThan();
				break;
			case 5:
				SKILL4.SetActive(true);
				break;
			case 6:
				AudioEffect.instance.playSoundSkillDie();
				CameraManager.instance.Shake(0.1f,0.2f);
				for(int i = 0;i < allEnemy.childCount; i ++){
					// Kills every enemy not already dead, except id 11, by zeroing hp before
					// EnemyDie.
					if(!allEnemy.GetChild(i).GetComponent<EnemyController>().isEDie && allEnemy.GetChild(i).GetComponent<EnemyController>().id != 11){
						allEnemy.GetChild(i).GetComponent<EnemyController>().hp = 0;
						allEnemy.GetChild(i).GetComponent<EnemyController>().EnemyDie();
					}
				}
				break;
			}
		}
	}

	private IEnumerator timeEndSkill(){
		yield return new WaitForSeconds(lstTimeSkill[idSkill-1]);
		Debug.Log(lstTimeSkill[idSkill-1]);
		switch(idSkill){
		case 0:

			break;
		case 1:

			break;
		case 2:

			break;
		case 3:
				SNOW.SetActive(false);
			break;
		case 4:
				CharSkill.instance.endSkill();
				SKILL3.SetActive(false);
			break;
		case 5:
				SKILL4.SetActive(false);
			break;
		case 6:
			break;
		}
		idSkill = -1;
		isSkill = false;
	}

	public void Skill1(float yGr,Vector3 tf){
		if(idSkill == 0){
			isSkill = true;
			Vector3 v3 = new Vector3(tf.x,0.25f + yGr,tf.z);
			EffManager.instance.setEffWeapon("blast",v3);
		}
	}

	public void Skill2(float yGr,Vector3 tf){
		if(idSkill == 1){
			isSkill = true;
			Vector3 v3 = new Vector3(transform.position.x,yGr-0.2f,transform.position.z);
			EffManager.instance.setEffWeapon("ground_3",v3);
		}
	}

	public static bool isSkill;
	public void setTimeSkillOnGame () {
		string[] upgrade =  GameManager.instance.getUpgrade().Split('-');
		for(int i = 0;i < upgrade.Length; i ++){
			// Each entry's second character is a digit level; subtracting 48 turns its character
			// code into the number, so level 3 gives 3 + 5 = 8 seconds.
			lstTimeSkill[i] = upgrade[i][1] - 48 + 5;
		}
	}

	public void CheckSkillON(){
		lstSkinnOn.Clear();
		string myitem = GameManager.instance.getMyItem();
		string[] lstMyItem = myitem.Split('-');
		// Starts at entry 1, so entry 0 is never read; an entry whose second character is '1' adds
		// its first digit as an owned pickup id, so "41" adds 4.
		for(int i = 1; i < lstMyItem.Length ; i++){
			if(lstMyItem[i][1] == '1'){
				lstSkinnOn.Add(lstMyItem[i][0] - 48);
			}
		}
	}
}
