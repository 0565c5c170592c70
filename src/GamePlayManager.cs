/*
 * Runs the in-game screens (end-of-run panel, pause, restart, continue, return to menu) and slides
 * the on-screen controls. Panels move through self-restarting coroutines that check
 * GameManager.isEndGame or a direction flag on each step. setOldPosUi puts the panels back off
 * screen so the next slide starts from the same place. Restart, continue and home each reset the
 * player through PlayerController; they differ in whether score, enemies and gold pickups are
 * cleared. Pause sets Time.timeScale to 0, and restart or home sets it back to 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GamePlayManager : MonoBehaviour {

  public GameObject SpawnE;
  public GameObject UiScore;
  public GameObject ENDGAME;
  public GameObject GAMEMENU;
  public GameObject UiPanelEndGame;
  public GameObject UiPanelContinues;
  public GameObject allMenu;
  public GameObject menuLeft;
  public GameObject menuRight;
  public GameObject ButtonNere;
  public GameObject BgRestart;
  public GameObject AllEnemy;
  public tk2dTextMesh txtScoreEndGame;
  public GameObject btnPause;
  public GameObject objPause;
  public Transform ROOM_GOLD_SHOW;
  public static GamePlayManager instance = null;
  bool isMovingAllMenuOnGame;
  float speedUiMove = 10;
  Color clWhite = new Color(0,0,0,0);
  Color clColor = new Color(0,0,0,0.5f);
  float fscale;
  float fScaleNere = 1;
  bool NereMin = true;
  float fColor;
  public GameObject UiControl;
  public Vector3 oldUiControl;
  bool isMovingControl;
  public static bool isPause;
  float countTimeCont;
  public tk2dSprite bgMusic;
  public tk2dSprite BgMusicOnGame;
  public tk2dSprite bgSound;
  public tk2dSprite BgSoundOnGame;
  /// <summary>
  /// Set by a continue and cleared by Update 300 frames later.
  /// </summary>
  public static bool isContinues;

  void Awake() {
    MakeInstance();
  }

  void MakeInstance() {
    if(instance == null)
      instance = this;
  }

	void Start () {
    fColor = 1;
    oldUiControl = UiControl.transform.position;
    allMenu.SetActive(false);
    objPause.SetActive(false);
    btnPause.SetActive(true);
	}

	void Update () {
    if(isContinues) {
      // Counts Update calls, not seconds: 300 frames is five seconds at 60 fps and ten at 30.
      countTimeCont += 1;
      if(countTimeCont >= 300) {
        isContinues = false;
        countTimeCont = 0;
      }
    }
	}

  public void EndGameShowPanel (bool isMove) {
    // Checked first so the best-score label includes this run. Passing true shows the end menus
    // and hides the score and pause button; passing false does the reverse.
    GameManager.instance.checkBestScore();
    txtScoreEndGame.text = GameManager.instance.iScore.ToString();
    UiScore.SetActive(!isMove);
    BgRestart.SetActive(true);
    UiPanelContinues.SetActive(true);
    allMenu.SetActive(isMove);
    ENDGAME.SetActive(isMove);
    // Both coroutines wait one step before reading isEndGame, so callers that pass false and then
    // clear isEndGame make them end at their first check.
    StartCoroutine(statusButtonNere());
    StartCoroutine(movingEndGamePanel());
    btnPause.SetActive(!isMove);
    if(GameManager.isMusic)
      BgMusicOnGame.SetSprite("btnMusicO");
    else
      BgMusicOnGame.SetSprite("btnMusicX");
    if(GameManager.isSound)
      BgSoundOnGame.SetSprite("btnSoundO");
    else
      BgSoundOnGame.SetSprite("btnSoundX");
  }

  /// <summary>
  /// Moves the side menus toward x 0, and the end and continue panels at double speed, snapping
  /// each to 0 once reached. It repeats while menuRight, the end panel or the continue panel is not
  /// yet exactly 0.
  /// </summary>
  IEnumerator movingEndGamePanel () {
    yield return new WaitForSeconds(Time.deltaTime/2);
    if(GameManager.instance.isEndGame) {
      if(menuLeft.transform.localPosition.x < 0) {
        menuLeft.transform.Translate(Vector3.right*speedUiMove*Time.deltaTime);
      } else {
        menuLeft.transform.localPosition = new Vector3(0, menuLeft.transform.localPosition.y, menuLeft.transform.localPosition.z);
      }
      if(menuRight.transform.localPosition.x > 0) {
        menuRight.transform.Translate(Vector3.left*speedUiMove*Time.deltaTime);
      } else {
        menuRight.transform.localPosition = new Vector3(0, menuRight.transform.localPosition.y, menuRight.transform.localPosition.z);
      }
      if(UiPanelEndGame.transform.localPosition.y > 0) {
        UiPanelEndGame.transform.Translate(Vector3.down*speedUiMove*2*Time.deltaTime);
      } else {
        UiPanelEndGame.transform.localPosition = new Vector3(UiPanelEndGame.transform.localPosition.x, 0, UiPanelEndGame.transform.localPosition.z);
      }
      if(UiPanelContinues.transform.localPosition.x < 0) {
        UiPanelContinues.transform.Translate(Vector3.right*speedUiMove*2*Time.deltaTime);
      } else {
        UiPanelContinues.transform.localPosition = new Vector3(0, UiPanelContinues.transform.localPosition.y, UiPanelContinues.transform.localPosition.z);
      }
      if(menuRight.transform.localPosition.x != 0 || UiPanelEndGame.transform.localPosition.y != 0 || UiPanelContinues.transform.localPosition.x != 0 ) {
        StartCoroutine(movingEndGamePanel());
      }
    }
  }

  /// <summary>
  /// Off-screen start positions for the next end-of-run slide: side menus at x ±3.6, continue panel
  /// at x -8, end panel at y 7.
  /// </summary>
  void setOldPosUi() {
    menuRight.transform.localPosition = new Vector3(3.6f, menuRight.transform.localPosition.y, menuRight.transform.localPosition.z);
    menuLeft.transform.localPosition = new Vector3(-3.6f, menuLeft.transform.localPosition.y, menuLeft.transform.localPosition.z);
    UiPanelContinues.transform.localPosition = new Vector3(-8, UiPanelContinues.transform.localPosition.y, UiPanelContinues.transform.localPosition.z);
    UiPanelEndGame.transform.localPosition = new Vector3(UiPanelEndGame.transform.localPosition.x, 7, UiPanelEndGame.transform.localPosition.z);
  }

  public void moveControl (bool isMove) {
    UiControl.SetActive(isMove);
    isMovingControl = isMove;
    StartCoroutine(movingControl());
  }

  IEnumerator movingControl () {
     yield return new WaitForSeconds(Time.deltaTime/3);
    if(isMovingControl) {
      // Rises toward y 0 or sinks toward -5 at 10 units per second with no snap, so it stops on
      // the first step past the bound. Hiding deactivates UiControl at once, before the
      // slide-down.
      if(UiControl.transform.localPosition.y < 0) {
        UiControl.transform.Translate(Vector3.up*10*Time.deltaTime);
        StartCoroutine(movingControl());
      }
    } else {
      if(UiControl.transform.localPosition.y > -5) {
        UiControl.transform.Translate(Vector3.down*10*Time.deltaTime);
        StartCoroutine(movingControl());
      }
    }
  }

  public void ButtonReStartClick() {
    // While paused, restart only resumes: time scale goes back to 1 and the overlays are hidden,
    // leaving the run as it was.
    if(isPause) {
      objPause.SetActive(false);
      Time.timeScale = 1;
      isPause = false;
      BgRestart.SetActive(false);
      allMenu.SetActive(false);
    } else {
      // Toggling the spawner off and on runs its disable and enable callbacks and stops its
      // coroutines before the stage is spawned again.
      SpawnEnemys.instance.gameObject.SetActive(false);
      SpawnEnemys.instance.gameObject.SetActive(true);
      DeleteGoldAndEnemys();
      PlayerController.instance.RestartChar();
      GameManager.instance.iScore = 0;
      GameManager.instance.updateScore();
      EndGameShowPanel(false);
      GameManager.instance.isEndGame = false;
      SpawnEnemys.instance.spawnStage(SpawnEnemys.idStage);
    }
    btnPause.SetActive(true);
    moveControl(true);
    AudioManager.instance.SlowMusicOnGame(true);
    setOldPosUi();
  }

  public void DeleteGoldAndEnemys() {
    // Each loop always takes child 0, so it ends only because setOldPool and combackPool move that
    // child out of the container. A child without the expected component makes GetComponent return
    // null and the call throw.
    while(ROOM_GOLD_SHOW.childCount>0) {
      ROOM_GOLD_SHOW.GetChild(0).GetComponent<Gold>().setOldPool();
    }
    while(this.AllEnemy.transform.childCount>0) {
      this.AllEnemy.transform.GetChild(0).GetComponent<EnemyController>().combackPool();
    }
  }

  public void ContinuesCoint() {
    // Costs 200 gold: with 350 the player continues and keeps 150; with 199 nothing is spent and
    // the gold label flashes instead.
    if(GameManager.instance.getGold() >= 200) {
      GameManager.instance.updateGold(GameManager.instance.getGold()-200);
      setConti();
    } else {
      AudioEffect.instance.ButtonNotGoldSound();
      GameManager.instance.flickGold();
    }
  }

  public void ContinuesAds () {
    splash.instance.Reward();
  }

  /// <summary>
  /// Unlike restart, this keeps the score, enemies and gold pickups, and opens the 300-frame
  /// isContinues window.
  /// </summary>
  public void setConti() {
    isContinues = true;
    btnPause.SetActive(true);
    setOldPosUi();
    PlayerController.instance.RestartChar();
    EndGameShowPanel(false);
    moveControl(true);
    GameManager.instance.isEndGame = false;
    AudioManager.instance.SlowMusicOnGame(true);
    AudioEffect.instance.ButtonBuySound();
  }

  /// <summary>
  /// Pulses ButtonNere between scale 1 and 1.2 in steps of 0.01 every 0.01 s while the run is over:
  /// about 20 steps up, then 20 down.
  /// </summary>
  IEnumerator statusButtonNere () {
    yield return new WaitForSeconds(0.01f);

    if(GameManager.instance.isEndGame) {
      if(NereMin){
        if(fScaleNere < 1.2f) {
          fScaleNere += 0.01f;
        } else {
          NereMin = false;
        }
      } else {
        if(fScaleNere > 1) {
          fScaleNere -= 0.01f;
        } else {
          NereMin = true;
        }
      }
      ButtonNere.transform.localScale = new Vector3(fScaleNere, fScaleNere, fScaleNere);
      StartCoroutine(statusButtonNere());
    }
  }

  public void HomeClick () {

    if(isPause) {
      objPause.SetActive(false);
      Time.timeScale = 1;
      isPause = false;
      BgRestart.SetActive(false);
      allMenu.SetActive(false);
      btnPause.SetActive(true);
      moveControl(true);
      setOldPosUi();
      isPause = false;
    }

    // The full clear-down runs before the menu appears, and GAMEMENU is activated before
    // BackToMenu starts the menu slides.
    GameManager.instance.setBestScoreMenu();
    DeleteGoldAndEnemys();
    setOldPosUi();
    GAMEMENU.SetActive(true);
    for(int i = 0; i<this.AllEnemy.transform.childCount;i++) {
      this.AllEnemy.transform.GetChild(0).GetComponent<EnemyController>().combackPool();
    }
    PlayerController.instance.RestartChar();
    GameManager.instance.iScore = 0;
    GameManager.instance.updateScore();
    EndGameShowPanel(false);
    moveControl(false);
    GameManager.instance.isEndGame = false;
    FirtlyManager.instance.BackToMenu();
    gameObject.SetActive(false);
    GameManager.instance.isStartGame = false;
    // The camera goes back to x and y 0 and keeps its depth.
    CameraManager.instance.transform.position = new Vector3(0, 0, CameraManager.instance.transform.position.z);

    if(GameManager.isMusic) {
      bgMusic.SetSprite("btnMusicO");
    } else {
      bgMusic.SetSprite("btnMusicX");
    }

    if(GameManager.isSound) {
      bgSound.SetSprite("btnSoundO");
    } else {
      bgSound.SetSprite("btnSoundX");
    }
  }

  public void buttonPauseClick () {
    AudioEffect.instance.playSoundPause();
    isPause = true;
    objPause.SetActive(true);
    BgRestart.SetActive(true);
    allMenu.SetActive(true);
    btnPause.SetActive(false);
    moveControl(false);
    // Snapped rather than slid: with Time.timeScale at 0, Time.deltaTime is 0, so a Translate
    // scaled by it would not move anything.
    menuLeft.transform.localPosition = new Vector3(0, menuLeft.transform.localPosition.y, menuLeft.transform.localPosition.z);
    menuRight.transform.localPosition = new Vector3(0, menuRight.transform.localPosition.y, menuRight.transform.localPosition.z);
    Time.timeScale = 0;
    AudioManager.instance.SlowMusicOnGame(false);
    splash.instance.Reward();

    if(GameManager.isMusic) {
      BgMusicOnGame.SetSprite("btnMusicO");
    } else {
      BgMusicOnGame.SetSprite("btnMusicX");
    }

    if(GameManager.isSound) {
      BgSoundOnGame.SetSprite("btnSoundO");
    } else {
      BgSoundOnGame.SetSprite("btnSoundX");
    }
  }

}
