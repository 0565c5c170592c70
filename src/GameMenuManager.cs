/*
 * Empty component; its Start and Update do nothing.
 */
using UnityEngine;

public class GameMenuManager : MonoBehaviour {

	void Start () {
	}

	void Update () {
	}
}
