/*
 * Drives one shop row that upgrades a power's duration for gold. getPriceAndDura derives duration
 * and price from level and redraws the row; buttonUpgradeClick spends gold, raises level and
 * writes the new level back into the shared upgrade string, whose second character per entry
 * SkillController reads as the level.
 */
using UnityEngine;

public class infoSkill : MonoBehaviour {

	public bool isUnlock;
	public int level;
	public int priceUpgrade;
	public int duration;
	public GameObject Unlock,Lock;
	public GameObject buttonUpGrade;
	public GameObject LevelSkill,Price;
	public GameObject iconClock;
	public tk2dSprite BgButtonUpgrade;
	public tk2dTextMesh Duration;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void getPriceAndDura () {
		if(isUnlock){
			duration = level + 5;
			// Level 2 costs 300 + 100 + 0 + 0 = 400 gold and level 4 costs 500 + 200 + 100 + 100 =
			// 900; integer division adds a step at levels 2, 3 and 4.
			priceUpgrade= (level+1)*100 + (level/2)*100 + (level/3)*100 + (level/4)*100;
			Unlock.gameObject.SetActive(true);
			Lock.gameObject.SetActive(false);
			if(level < 5){
				BgButtonUpgrade.SetSprite("btnUpSkill");
				Price.SetActive(true);
				iconClock.SetActive(true);
			}else{
				BgButtonUpgrade.SetSprite("btnUpSkillMax");
				Price.SetActive(false);	
				iconClock.SetActive(false);
			}
			Price.GetComponent<tk2dTextMesh>().text = priceUpgrade.ToString();
			Duration.text = "Duration "+duration+"s";
			for(int i = 0;i < LevelSkill.transform.childCount; i ++){
				// The first level icons show as filled, the rest as empty.
				if(i < level){
					LevelSkill.transform.GetChild(i).GetComponent<tk2dSprite>().SetSprite("iconLevelSkillO");
				}else{
					LevelSkill.transform.GetChild(i).GetComponent<tk2dSprite>().SetSprite("iconLevelSkillX");
				}
			}
		}else{
			Unlock.SetActive(false);
			Lock.SetActive(true);
		}
	}

	public void buttonUpgradeClick () {
		if(GameManager.instance.getGold() >= priceUpgrade){
			if(level < 5){
				AudioEffect.instance.ButtonBuySound();
				GameManager.instance.updateGold(GameManager.instance.getGold() - priceUpgrade);
				level ++;
				getPriceAndDura();
				string[] strUpgrade = GameManager.instance.getUpgrade().Split('-');
				string newUpgrade = string.Empty;
				for(int i = 0;i < strUpgrade.Length; i ++){
					// Entries are matched by first character against this object's name; the match
					// is rewritten as name plus new level, so "13-20" with name 2 at level 1
					// becomes "13-21".
					if(strUpgrade[i][0].ToString() == this.gameObject.name){
						newUpgrade =  newUpgrade + this.gameObject.name + level;
					}else{
						newUpgrade += strUpgrade[i];
					}
					if(i < strUpgrade.Length - 1){
						newUpgrade += "-";	
					}
				}
				GameManager.instance.setUpgrade(newUpgrade);
				Debug.Log(GameManager.instance.getUpgrade());
			}else{
				AudioEffect.instance.ButtonNotGoldSound();
				buttonUpGrade.GetComponent<BoxCollider>().enabled = false;
			}
		}else{
			if(level < 5){
				GameManager.instance.flickGold();
				Debug.Log("NotGold");
			}
			AudioEffect.instance.ButtonNotGoldSound();
		}
	}
}
