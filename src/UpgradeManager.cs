/*
 * Caches the skill tiles under allItemContent at Awake. LoadSkillUpGrade resets the scroll, marks
 * each tile locked or unlocked from the owned-items string, reads its level from the upgrade
 * string and asks infoSkill for price and duration. Both strings use dash-separated two-digit
 * entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeManager : MonoBehaviour {

	public static UpgradeManager instance;
	public Transform allItemContent;
	private List<GameObject> lstSkill = new List<GameObject>();
	// Use this for initialization
	void Awake () 
	{
		MakeInstance ();
		AddList ();
	}

	void MakeInstance()
	{
		if(instance == null)
		{
			instance = this;
		}
	}

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void AddList()
	{
		for (int i = 0; i < allItemContent.childCount; i++)
		{
			lstSkill.Add(allItemContent.GetChild(i).gameObject);
		}
	}

	public void LoadSkillUpGrade()
	{
		// Scrolls the list back to its start.
		allItemContent.parent.localPosition = new Vector3(0,0 ,allItemContent.parent.localPosition.z);
		
		string[] lstMyItem = GameManager.instance.getMyItem().Split('-');
		string[] lstUpGrade = GameManager.instance.getUpgrade().Split('-');


		for (int i = 0; i < lstSkill.Count; i++)
		{
			for (int j = 0; j < lstMyItem.Length; j++)
			{
				// The tile name must parse as an integer; it is matched against the entry's first
				// digit (char minus 48).
				if(System.Convert.ToInt32(lstSkill[i].name) == System.Convert.ToInt32 (lstMyItem[j][0]) - 48)
				{
					if(lstMyItem[j][1] == '1')
					{
						lstSkill[i].GetComponent<infoSkill>().isUnlock = true;
						
						for (int t = 0; t < lstUpGrade.Length; t++)
						{
							// An upgrade entry "32" gives tile "3" level 2; locked tiles keep
							// whatever level they already had.
							if(lstSkill[i].name == (System.Convert.ToInt32 (lstUpGrade[t][0]) - 48).ToString())
							{
								lstSkill[i].GetComponent<infoSkill>().level = System.Convert.ToInt32 (lstUpGrade[t][1]) - 48;
							
								lstSkill[i].GetComponent<infoSkill>().getPriceAndDura();
							}
						}
					}else{
						lstSkill[i].GetComponent<infoSkill>().isUnlock = false;
						
						lstSkill[i].GetComponent<infoSkill>().getPriceAndDura();
					}
				}
				
				
			}
		}
	}

}
