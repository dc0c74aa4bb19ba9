/*
 * Loads the scene at build index 0 as soon as this object starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class ExitToMainMenuOnStart : MonoBehaviour {

	void Start() {
		SceneManager.LoadScene(0);
	}

	void Update() {

	}

}
