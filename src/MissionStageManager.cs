/*
 * Marks which mission entries are unlocked and how many rating stars each shows. Both come from
 * dash-separated strings kept in PlayerPrefs. Awake seeds default strings before Start reads them.
 * Start collects the mission children in order, then applies the strings to them by index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionStageManager : MonoBehaviour {
	
  public static MissionStageManager instance;

  public tk2dCamera cam;
  public GameObject AllMission;
  public GameObject GAMEMENU;
  Color32 clRateTrue = new Color32(255,227,0,255);
  Color32 clRateFalse = new Color32(79,79,79,255);
  List<GameObject> lstMission = new List <GameObject>();
  string KEYMISSIONON = "Mission On";
  string KEYMISSIONRATE = "Mission Rate";

 	void Awake () {
    MakeInstance();
    LoadFirtKey();
  }

  void MakeInstance() {
    if(instance == null)
      instance = this;
  }

	void Start () {
    LoadListMission();
    LoadMission();

	}

	void Update () {
	}

  void LoadListMission () {
    for(int i = 0; i<AllMission.transform.childCount; i++) {
      lstMission.Add(AllMission.transform.GetChild(i).gameObject);
    }
  }

  void LoadMission() {
    string sMissionOn = getMissionOn();
    string[] sMissionOns = sMissionOn.Split(new char []{'-'});

    string sMissionRate = getMissionRate();
    string[] sMissionRates = sMissionRate.Split(new char []{'-'});

    for(int i=0;i<lstMission.Count;i++) {
      // Only the second character of each segment counts: "11" unlocks mission 0 and hides its
      // child 0, while "20" leaves mission 1 locked. Each string needs at least one segment per
      // mission.
      if(sMissionOns[i][1] == '0') {
        lstMission[i].GetComponent<tk2dUIItem>().enabled = false;
      } else {
        lstMission[i].transform.GetChild(0).gameObject.SetActive(false);
        lstMission[i].GetComponent<tk2dUIItem>().enabled = true;
      }
    }

    for(int i = 0; i<lstMission.Count;i++) {
      // Subtracting 48 turns the digit character into its value: "13" gives 3, so stars 0 to 2
      // under child 1 are coloured, and the default "10" colours none.
      int iRate = sMissionRates[i][1]-48;
      for(int j=0; j<iRate;j++) {
        lstMission[i].transform.GetChild(1).GetChild(j).GetComponent<tk2dSprite>().color = clRateTrue;
      }
    }
  }

  void LoadFirtKey () {
    if(getMissionOn() == string.Empty) {
      string strMissionOn = "11-20-30-40-50-60-70-80";
      setMissionOn(strMissionOn);
    }
    if(getMissionRate() == string.Empty) {
      string strMissionRate = "10-20-30-40-50-60-70-80";
      setMissionRate(strMissionRate);
    }
  }

  public void setMissionOn (string str) {
    PlayerPrefs.SetString(KEYMISSIONON, str);
  }

  public string getMissionOn () {
    return PlayerPrefs.GetString(KEYMISSIONON);
  }

  public void setMissionRate (string str) {
    PlayerPrefs.SetString(KEYMISSIONRATE, str);
  }

  public string getMissionRate () {
    return PlayerPrefs.GetString(KEYMISSIONRATE);
  }

  void OffMenu () {
    GAMEMENU.SetActive(false);
  }

}
