/*
 * Keeps a cut scene alive for a set time or until the player skips it. It spawns the next scene
 * only when the ending came through Kill.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class CatSceneLifeTime : MonoBehaviour {
	[SerializeField] private Transform _nextScene;
	[SerializeField] private float _lifeTime = 90;
	[SerializeField] private bool _skibeble = true;
	/// <summary>
	/// Stays true unless Kill ran, so destruction by scene unload or quitting spawns nothing.
	/// </summary>
	bool _extreamExit = true;


	void Start() {
		Invoke("Kill", _lifeTime);
	}

	void Update() {
		if(_skibeble && CrossPlatformInputManager.GetButtonDown("Cancel")) {
			Kill();
		}
	}

	public void Kill() {
		_extreamExit = false;
		Destroy(gameObject);
	}

	void OnDestroy() {
		if(_extreamExit)
			return;
		if(_nextScene != null) {
			Instantiate(_nextScene, Vector3.zero, new Quaternion());
		}
	}
}
