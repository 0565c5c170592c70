using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour {

  public static AudioManager instance;

  public GameObject audioMenu;
  public GameObject audioOnGame;
  public GameObject audioEffect;

  float vLumeMenu = 1;
  float vLumeOnGame;

  void Awake(){
    if(instance == null) {
      instance = this;
    }
  }

  void Start () {
    audioMenu.GetComponent<AudioSource>().Play();
    audioOnGame.GetComponent<AudioSource>().Stop();
  }

  void Update () {
  }

  public void SlowMusicMenu (bool isSlowD) {
    if(isSlowD)
      audioMenu.GetComponent<AudioSource>().Play();
    StartCoroutine(slowMenu(isSlowD));
  }

  IEnumerator slowMenu(bool isSlowDown) {
    if(isSlowDown) {
      yield return new WaitForSeconds(Time.deltaTime/2);
      if(vLumeMenu < 1) {
        vLumeMenu += 0.010f;
        audioMenu.GetComponent<AudioSource>().volume = vLumeMenu;
        StartCoroutine(slowMenu(isSlowDown));
      }
    } else {
      yield return new WaitForSeconds(Time.deltaTime/2);
      if(vLumeMenu > 0) {
        vLumeMenu -= 0.1f;
        audioMenu.GetComponent<AudioSource>().volume = vLumeMenu;
        if(vLumeMenu <= 0) {
          audioMenu.GetComponent<AudioSource>().Stop();
        }
        StartCoroutine(slowMenu(isSlowDown));
      }
    }
  }

  public void SlowMusicOnGame (bool isSlowD) {
    if(isSlowD) {
      audioOnGame.GetComponent<AudioSource>().Play();
    }
    StartCoroutine(slowOnGame(isSlowD));
  }

  IEnumerator slowOnGame(bool isSlowDown) {
    audioOnGame.GetComponent<AudioSource>().volume = vLumeOnGame;
    if(isSlowDown) {
      yield return new WaitForSeconds(Time.deltaTime/2);
      if(vLumeOnGame < 1) {
        vLumeOnGame += 0.010f;
        audioOnGame.GetComponent<AudioSource>().volume = vLumeOnGame;
        StartCoroutine(slowOnGame(isSlowDown));
      }
    } else {
      yield return new WaitForSeconds(Time.deltaTime/2);
      if(vLumeOnGame > 0) {
        vLumeOnGame -= 0.1f;
          audioOnGame.GetComponent<AudioSource>().volume = vLumeOnGame;
        if(vLumeOnGame <= 0) {
          audioOnGame.GetComponent<AudioSource>().Stop();
        }
        StartCoroutine(slowOnGame(isSlowDown));
      }
    }
  }

  public void setMusicAndSound(bool isMute1, bool isMute2, bool isMute3) {
    audioMenu.GetComponent<AudioSource>().mute = isMute1;
    audioOnGame.GetComponent<AudioSource>().mute = isMute2;
    audioEffect.GetComponent<AudioSource>().mute = isMute3;
  }

}
