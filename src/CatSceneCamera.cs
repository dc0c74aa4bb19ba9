/*
 * Hides the main camera rig, the player and every GameController-tagged object while a cut scene
 * runs. OnDestroy shows them again, using the cached references and the hidden list that Start
 * filled.
 */
using System.Collections.Generic;
using UnityEngine;

public class CatSceneCamera : MonoBehaviour {
	GameObject _mainCamera = null;
	GameObject _player = null;
	[SerializeField] Transform _newPlayerPos;
	List<GameObject> _hidened = new List<GameObject>();

	void Start() {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		//hiden main stuff
		if(_mainCamera == null) {
			// Takes the root, so the whole rig holding the main camera is hidden, not just the
			// camera.
			_mainCamera = Camera.main.transform.root.gameObject;
		}
		_mainCamera.SetActive(false);
		if(_player == null)
			_player = GameObject.FindGameObjectWithTag("Player");
		_player.SetActive(false);
		GameObject[] objs = GameObject.FindGameObjectsWithTag("GameController");
		foreach(var obj in objs) {
			obj.SetActive(false);
			_hidened.Add(obj);
		}
	}

	void OnDestroy() {
		_mainCamera.SetActive(true);
		_player.SetActive(true);
		// Optional target; without it the player reappears where it was hidden.
		if(_newPlayerPos) {
			_player.transform.position = _newPlayerPos.position;
			_player.transform.rotation = _newPlayerPos.rotation;
		}
		foreach(var obj in _hidened)
			obj.SetActive(true);
		_hidened.Clear();
	}

}
