/*
 * Fades and mutes three audio objects: the menu track, the in-game track and the effects source.
 * Other classes reach them through a static instance, which the first AudioManager to wake sets.
 * Each fade is a chain of coroutines. Each link waits half of the last frame's duration, nudges a
 * stored volume, writes it to the AudioSource and starts the next link until a bound is reached.
 * Fade-ins step by 0.01 up to 1; fade-outs step by 0.1 down to 0, where the track is also stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour {

  public static AudioManager instance;

  public GameObject audioMenu;
  public GameObject audioOnGame;
  public GameObject audioEffect;

  /// <summary>
  /// Menu volume starts full, so the menu track is audible at once; volumeOnGame starts at 0, so
  /// the first in-game fade-in rises from silence.
  /// </summary>
  float volumeMenu = 1;
  float volumeOnGame;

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
      if(volumeMenu < 1) {
        volumeMenu += 0.010f;
        audioMenu.GetComponent<AudioSource>().volume = volumeMenu;
        // Every call starts a separate chain stepping the same field, so two overlapping fade-ins
        // move the volume twice as fast. Rising from 0 takes about 100 steps; falling from 1 takes
        // about 10.
        StartCoroutine(slowMenu(isSlowDown));
      }
    } else {
      yield return new WaitForSeconds(Time.deltaTime/2);
      if(volumeMenu > 0) {
        volumeMenu -= 0.1f;
        audioMenu.GetComponent<AudioSource>().volume = volumeMenu;
        if(volumeMenu <= 0) {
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
    audioOnGame.GetComponent<AudioSource>().volume = volumeOnGame;
    if(isSlowDown) {
      yield return new WaitForSeconds(Time.deltaTime/2);
      if(volumeOnGame < 1) {
        volumeOnGame += 0.010f;
        audioOnGame.GetComponent<AudioSource>().volume = volumeOnGame;
        StartCoroutine(slowOnGame(isSlowDown));
      }
    } else {
      yield return new WaitForSeconds(Time.deltaTime/2);
      if(volumeOnGame > 0) {
        volumeOnGame -= 0.1f;
          audioOnGame.GetComponent<AudioSource>().volume = volumeOnGame;
        if(volumeOnGame <= 0) {
          audioOnGame.GetComponent<AudioSource>().Stop();
        }
        StartCoroutine(slowOnGame(isSlowDown));
      }
    }
  }

  /// <summary>
  /// Each flag mutes its source when true, so GameManager passes the negated music and sound
  /// settings.
  /// </summary>
  public void setMusicAndSound(bool isMuteMenu, bool isMuteOnGame, bool isMuteEffect) {
    audioMenu.GetComponent<AudioSource>().mute = isMuteMenu;
    audioOnGame.GetComponent<AudioSource>().mute = isMuteOnGame;
    audioEffect.GetComponent<AudioSource>().mute = isMuteEffect;
  }

}
