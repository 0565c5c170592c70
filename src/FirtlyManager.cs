/*
 * Slides the main-menu pieces (logo, menu column, upgrade panel) on and off screen and switches
 * between menu and gameplay. Each slide is a self-restarting coroutine that reads a direction flag
 * on every step and moves the panel by speedMoveUi times the frame time. It then either snaps the
 * panel to its resting coordinate or stops once the panel is past an off-screen bound. Because the
 * flag is read each step, a call with the opposite value turns running chains around, and every
 * call adds one more chain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FirtlyManager : MonoBehaviour {

  public static FirtlyManager instance;

  public Transform UiFirtUp;
  public Transform UiAllMenu;
  public GameObject TapToPlay;
  public GameObject GAMEPLAY;
  public GameObject UiUpgrage;
  public GameObject SpawnE;
  public GameObject NotiAndScore;
  public GameObject Character;
  public GameObject btnPause;
  public bool isMovingAllMenu = true;
  public bool isMovingMissionOn;
  public bool isMovingLogo = true;
  bool isMovingUpgra;
  float speedMoveUi = 20;

  void Awake(){
    MakeInstance();
  }

  void MakeInstance(){
    if (instance == null) instance = this;
  }

  void Start () {
    GAMEPLAY.SetActive(false);
    UiUpgrage.SetActive(false);
  }

  void Update () {
  }

  public void MoveAllMenu(bool isMove) {
    isMovingAllMenu = isMove;
    StartCoroutine(movingAllMenu());
  }

  IEnumerator movingAllMenu() {
    yield return new WaitForSeconds(Time.deltaTime/3);
    if(isMovingAllMenu) {
      // Sliding in moves right until x reaches 0, then snaps to exactly 0; sliding out moves left
      // and stops once x falls below -6.4, with no snap.
      if(UiAllMenu.transform.localPosition.x < 0) {
        UiAllMenu.transform.Translate(Vector3.right*speedMoveUi*Time.deltaTime);
        StartCoroutine(movingAllMenu());
      } else {
        UiAllMenu.transform.localPosition = new Vector3(0, UiAllMenu.transform.localPosition.y, UiAllMenu.transform.localPosition.z);
      }
    } else {
      if(UiAllMenu.transform.localPosition.x >= -6.4){
        UiAllMenu.transform.Translate(Vector3.left*speedMoveUi*Time.deltaTime);
        StartCoroutine(movingAllMenu());
      }
    }
  }

  public void MoveLogo(bool isMove) {
    isMovingLogo = isMove;
    StartCoroutine(movingLogo());
  }

  IEnumerator movingLogo() {
    yield return new WaitForSeconds(Time.deltaTime/3);
    if(isMovingLogo) {
      // Same pattern on y: down to 0 and snapped on the way in, up until past 5 on the way out.
      if(UiFirtUp.transform.localPosition.y > 0) {
        UiFirtUp.transform.Translate(Vector3.down*speedMoveUi*Time.deltaTime);
        StartCoroutine(movingLogo());
      } else {
        UiFirtUp.transform.localPosition = new Vector3(UiFirtUp.transform.localPosition.x, 0, UiFirtUp.transform.localPosition.z);
      }
    } else {
      if(UiFirtUp.transform.localPosition.y < 5) {
        UiFirtUp.transform.Translate(Vector3.up*speedMoveUi*Time.deltaTime);
        StartCoroutine(movingLogo());
      }
    }
  }

  public void MoveUpgrade(bool isMove) {
    isMovingUpgra = isMove;
    StartCoroutine(movingUpgrade());
  }

  IEnumerator movingUpgrade() {
    yield return new WaitForSeconds(Time.deltaTime/3);
    if(isMovingUpgra) {
      // Coming in moves left to x 0 and then hides Character. Going out moves right past x 8 and
      // then deactivates the panel, which is why ButtonUpGradeClick activates it before sliding.
      if(UiUpgrage.transform.localPosition.x > 0) {
        UiUpgrage.transform.Translate(Vector3.left*speedMoveUi*Time.deltaTime);
        StartCoroutine(movingUpgrade());
      } else {
        Character.SetActive(false);
        UiUpgrage.transform.localPosition = new Vector3(0, UiUpgrage.transform.localPosition.y, UiUpgrage.transform.localPosition.z);
      }
    } else {
      if(UiUpgrage.transform.localPosition.x < 8) {
        UiUpgrage.transform.Translate(Vector3.right*speedMoveUi*Time.deltaTime);
        StartCoroutine(movingUpgrade());
      } else {
        UiUpgrage.SetActive(false);
      }
    }
  }

  public void TapToPlayClick () {
    GAMEPLAY.SetActive(true);
    btnPause.SetActive(true);
    TapToPlay.SetActive(false);
    MoveLogo(false);
    MoveAllMenu(false);
    SpawnE.SetActive(true);
    GameManager.instance.isStartGame = true;
    SpawnEnemys.instance.spawnStage(SpawnEnemys.idStage);
    GamePlayManager.instance.moveControl(true);
    SkillController.instance.CheckSkillON();
    SkillController.instance.setTimeSkillOnGame();
    // After one second of scaled time the parent object is deactivated, which stops the coroutines
    // on this component, so the logo and menu slide-outs have that second to finish.
    Invoke("OffGameMenu",1);
    AudioManager.instance.SlowMusicMenu(false);
    AudioManager.instance.SlowMusicOnGame(true);
  }

  void OffGameMenu() {
    transform.parent.gameObject.SetActive(false);
  }

  public void BackToMenu () {
    // The slides started here run as coroutines on this component, so this object must already be
    // active in the hierarchy when this is called.
    TapToPlay.SetActive(true);
    MoveLogo(true);
    MoveAllMenu(true);
    SpawnE.SetActive(false);
    AudioManager.instance.SlowMusicMenu(true);
  }

  public void ButtonShopClick () {
    ShopManager.instance.ShopClick();
    // The shop opens focused on the item saved as in use.
    ShopManager.instance.idFocus = GameManager.instance.getUsingItem();
    Character.SetActive(false);
  }

  public void ButtonUpGradeClick () {
    UiUpgrage.SetActive(true);
    MoveUpgrade(true);
    MoveLogo(false);
    MoveAllMenu(false);
    UpgradeManager.instance.LoadSkillUpGrade();
  }

  public void UpgraBack () {
    MoveUpgrade(false);
    MoveLogo(true);
    MoveAllMenu(true);
    Character.SetActive(true);
  }

}
