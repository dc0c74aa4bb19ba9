/*
 * Polls a door each frame and, once it is open, spawns a cut scene, marks itself done and removes
 * itself.
 */
using UnityEngine;

public class CatSceneShower : InteractiveObject {
	[SerializeField] Transform _catScene;
	[SerializeField] InterfaceDoorOpen _door;
	[SerializeField] InteractiveObject _interactiveObject;
	[SerializeField] int _interactiveObjectStatus;

	void Start() {
	}

	void Update() {
		if(_door.Opened) {
			Instantiate(_catScene);
			Status = -1;
			// Destroy is deferred to the end of the frame, so the status hand-off below still
			// runs.
			Destroy(gameObject);
			if(_interactiveObject) {
				_interactiveObject.InitStatus(_interactiveObjectStatus);
			}
		}
	}
}
