/*
 * Buffers every trigger contact of the weapon while the game is playing and resolves them once per
 * frame in Update. An enemy contact takes priority over ground: it tells PlayerController where
 * the enemy's top is, calls CollEnemys and shows a hit effect chosen by SkillController.idSkill.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponController : MonoBehaviour {

	public static WeaponController instance;
	private BoxCollider2D box2D;
	private float yTopEnemy;
	public List<Collider2D> lstColl = new List<Collider2D>();

	void Awake(){
		if(instance == null){
			instance = this;
		}
	}

	// Use this for initialization
	void Start () {
		box2D = GetComponent<BoxCollider2D>();
	}
	
	// Update is called once per frame
	void Update () {
		if(GameManager.instance.isCheckPlaying()){
			checkTriggerCollider();
		}
	}

	void OnTriggerEnter2D(Collider2D other){
		if (GameManager.instance.isCheckPlaying()) {
			lstColl.Add(other);
		}
	}

	public void SetCollWeapon(bool isSet){
		box2D.enabled = isSet;
	}

	private void checkTriggerCollider(){
		if(lstColl.Count > 0){
			bool isEnemy =false;
			Collider2D colli = null;
			foreach(Collider2D coll in lstColl){
				if(coll!=null){
					if (coll.gameObject.tag == "enemy") {
						HeadController.isCollWeapon = true;
						// Top edge of the enemy's box: for y 1, size.y 2 and offset.y 0.5 this is
						// 1 + 1 + 0.5 = 2.5.
						PlayerController.instance.yTopEnemy = coll.transform.position.y + coll.GetComponent<BoxCollider2D>().size.y/2 +coll.GetComponent<BoxCollider2D>().offset.y;
						isEnemy = true;
						colli = coll;
					} else if(coll.gameObject.tag == "ground"){
						if(!isEnemy){
							colli = coll;
						}
					}
				}
			}

			// Ground alone does nothing beyond clearing the buffer.
			if(colli != null && isEnemy){
				// Enemies with id 6 to 10 pass -1.5 to CollEnemys, all others pass 0.
				if(colli.GetComponent<EnemyController>().id >= 6 && colli.GetComponent<EnemyController>().id <= 10){
					PlayerController.instance.CollEnemys(-1.5f);
				}else{
					PlayerController.instance.CollEnemys(0);
				}
				float offsetSize = colli.GetComponent<BoxCollider2D>().size.y/2 +colli.GetComponent<BoxCollider2D>().offset.y;
				Vector3 eff3 = new Vector3(transform.position.x,colli.transform.position.y + offsetSize,transform.position.z);
				if(SkillController.idSkill == 1){
					EffManager.instance.setEffWeapon("blast",eff3);
				}else if(SkillController.idSkill == 2){
					EffManager.instance.setEffWeapon("ground_3",eff3);
				}else{
					EffManager.instance.setEffWeapon("enemy_hit",eff3);
				}
			}
			// Clearing each frame means only contacts since the last check are handled.
			lstColl.Clear();
		}
	}
}
