/*
 * Holds the score and game-state flags. It also persists gold, best score, the item in use, and
 * the owned-item and upgrade strings in PlayerPrefs, and updates the on-screen texts from them.
 * Awake seeds default strings; Start then shows the stored gold and best score and resets the run
 * score. The music and sound toggles are static and shared by every reader. Each toggle sends both
 * settings to AudioManager, so one never overwrites the other.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour {

  public static GameManager instance;
  public tk2dTextMesh txtScoreOnGame;
  public tk2dTextMesh txtScoreEndGame;
  public tk2dTextMesh txtGold;
  public tk2dTextMesh txtBestScoreEndGame;
  public tk2dTextMesh txtBestScoreMenuGame;
  public int idItemUsing;
  public tk2dSprite BgMusic;
  public tk2dSprite BgMusicOnGame;
  public tk2dSprite BgSound;
  public tk2dSprite BgSoundOnGame;

  public bool isStartGame;
  public int iScore;
  public bool isEndGame;
  public static int iGold;
  public const string urlRate ="market://details?id=com.BELNOREL.BTSHERO";
  public static bool isMusic = true;
  public static bool isSound = true;
  public string KEYGOLD = "KEYGOLD";
  public string KEYBESTSCORE = "KEYBESTSCORE";
  public string KEYUSINGITEM = "KEYUSINGITEM";
  public string KEYMYITEM = "KEYMYITEM";
  public string KEYUPGRADE = "KEYUPGRADE";

  void Awake () {
    MakeInstance();
    isStartGame = false;
    isEndGame = false;
    // Runs in Awake so the default strings exist before other components read them in Start;
    // getMyItem and getUpgrade return an empty string when the key was never set.
    instance.LoadFirtKey();
  }

  void MakeInstance() {
    if(instance == null)
      instance = this;
  }

	void Start () {
    updateGold(getGold());
    iScore = 0;
    updateScore();
    setBestScoreMenu();
    idItemUsing = getUsingItem();
	}

	void Update () {
	}

  /// <summary>
  /// True while the player is alive, read from PlayerController on each call.
  /// </summary>
  public bool isCheckPlaying() {
    if(!PlayerController.instance.isPlayerDie)
      return true;
    return false;
  }

  public void updateGold(int iGolds) {
    setGold(iGolds);
    // Written and then read back, so the label shows the stored value; a gold key that was never
    // set reads as 0.
    txtGold.text = getGold().ToString();
  }

  public void updateScore () {
    txtScoreOnGame.text = iScore.ToString();
  }

  public void setGold(int igold) {
    PlayerPrefs.SetInt(KEYGOLD,igold);
  }

  public int getGold() {
    return PlayerPrefs.GetInt(KEYGOLD);
  }

  public void setBestScore(int iScore){
    PlayerPrefs.SetInt(KEYBESTSCORE,iScore);
  }

  public int getBestScore(){
    return PlayerPrefs.GetInt(KEYBESTSCORE);
  }

  public void setUsingItem(int idItem) {
    PlayerPrefs.SetInt(KEYUSINGITEM,idItem);
  }

  public int getUsingItem () {
    return PlayerPrefs.GetInt(KEYUSINGITEM);
  }

  public void setMyItem(string idItem) {
    PlayerPrefs.SetString(KEYMYITEM, idItem);
  }

  public string getMyItem () {
    return PlayerPrefs.GetString(KEYMYITEM);
  }

  public void setUpgrade(string idSkill) {
    PlayerPrefs.SetString(KEYUPGRADE, idSkill);
  }

  public string getUpgrade () {
    return PlayerPrefs.GetString(KEYUPGRADE);
  }

  public void LoadFirtKey() {
    if(getMyItem() == string.Empty) {
      string idWeaponMy = "01-10-20-30-40-50-60";
      setMyItem(idWeaponMy);
    }
    if(getUpgrade() == string.Empty) {
      string idSkill = "10-20-30-40-50-60";
      setUpgrade(idSkill);
    }
  }

  /// <summary>
  /// Saves only a strictly higher score: with a best of 40, a score of 40 leaves it and 41 replaces
  /// it. The label always shows the stored best.
  /// </summary>
  public void checkBestScore () {
    if(iScore > getBestScore()) {
      setBestScore(iScore);
    }
    txtBestScoreEndGame.text = "BESTSCORE "+getBestScore();
  }

  public void setBestScoreMenu () {
    txtBestScoreMenuGame.text = "BESTSCORE "+getBestScore();
  }


  public void flickGold () {
    StartCoroutine(timeFlickGold());
  }

  IEnumerator timeFlickGold() {
    // Seven red/white cycles of 0.1 s per half, about 1.4 s in total, ending on white.
    for(int i=0;i<7;i++){
      yield return new WaitForSeconds(0.1f);
      txtGold.color = Color.red;
      yield return new WaitForSeconds(0.1f);
      txtGold.color = Color.white;
    }
  }

  public void ButtonRate() {
    Application.OpenURL(urlRate);
  }

  public void ButtonMusicClick () {
    isMusic = !isMusic;
    // Which button sprite changes depends on whether play has started; GamePlayManager later
    // refreshes the other one from isMusic.
    if(instance.isStartGame) {
      if(isMusic) {
        BgMusicOnGame.SetSprite("btnMusicO");
      } else {
        BgMusicOnGame.SetSprite("btnMusicX");
      }
    } else {
      if(isMusic) {
        BgMusic.SetSprite("btnMusicO");
      } else {
        BgMusic.SetSprite("btnMusicX");
      }
    }
    // Both music sources follow isMusic; the effect source follows isSound.
    AudioManager.instance.setMusicAndSound(!isMusic ,!isMusic ,!isSound);
  }

  public void ButtonSoundClick () {
    isSound = !isSound;
    if(instance.isStartGame) {
      if(isSound) {
        BgSoundOnGame.SetSprite("btnSoundO");
      } else {
        BgSoundOnGame.SetSprite("btnSoundX");
      }
    } else {
      if(isSound) {
        BgSound.SetSprite("btnSoundO");
      } else {
        BgSound.SetSprite("btnSoundX");
      }
    }
    AudioManager.instance.setMusicAndSound(!isMusic ,!isMusic ,!isSound);
  }

}
