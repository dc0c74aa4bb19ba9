/*
 * A door that may require a held item and swings 100 degrees about its own up axis from its
 * starting rotation. Status 1 means open and 2 means closed, while 0 leaves the door as it is. The
 * required item is only checked, never used up.
 */
using UnityEngine;
using System.Collections;

public class OpenDoor : InteractiveObject {

	[SerializeField] private Inventar.GOTypes _nededObj;

	private bool _isOpened;
	/// <summary>
	/// A change of value starts the matching swing; the field is stored either way.
	/// </summary>
	public bool isOpened {
		get { 
			return _isOpened;
		}
		set {
			if(_isOpened != value) {
				if(value) {
					StartCoroutine(Open());
				} else {
					StartCoroutine(Close());
				}
			}

			_isOpened = value;
		}
	}

	Quaternion _closeRotation = new Quaternion();
	Quaternion _openRotation = new Quaternion();

	/// <summary>
	/// Both rotations are taken from the transform's rotation at the moment of the call.
	/// </summary>
	private void Start() {
		_closeRotation = transform.rotation;
		_openRotation = _closeRotation * Quaternion.AngleAxis(-100, Vector3.up);
	}

	public override void InitStatus(int status = 0) {
		// Start is called here so the rotations exist even if InitStatus runs before Unity calls
		// Start.
		Start();
		Status = status;
		if(Status == 1) { isOpened = true; }
		if(Status == 2) { isOpened = false; }
	}

	public override void ActivateByInventar(Inventar inventar) {

		// With none as the required type, any inventory may open the door.
		if(_nededObj != Inventar.GOTypes.none) {
			if(!inventar.allObjects.ContainsKey(_nededObj)) { return; }
			if(inventar.allObjects[_nededObj] == 0) { return; }
		}

		isOpened = !isOpened;
		if(isOpened) {
			Status = 1;
		} else {
			Status = 2;
		}
	}

	public override bool CheckActivateByInventar(Inventar inventar) {
		if(_nededObj != Inventar.GOTypes.none) {
			if(!inventar.allObjects.ContainsKey(_nededObj)) { return false; }
			if(inventar.allObjects[_nededObj] == 0) { return false; }
		}

		return true;
	}

	public override string GetName() {
		return "Door";
	}

	/// <summary>
	/// The collider is off while the door moves, which takes about one second of fixed steps, and
	/// the rotation snaps to the exact target at the end.
	/// </summary>
	private IEnumerator Open() {
		GetComponent<Collider>().enabled = false;
		float lerp = 0;
		while(lerp < 1) {
			transform.rotation = Quaternion.Lerp(_closeRotation, _openRotation, lerp);
			lerp += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		transform.rotation = _openRotation;
		GetComponent<Collider>().enabled = true;
	}

	private IEnumerator Close() {
		GetComponent<Collider>().enabled = false;
		float lerp = 0;
		while(lerp < 1) {
			transform.rotation = Quaternion.Lerp(_openRotation, _closeRotation, lerp);
			lerp += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		transform.rotation = _closeRotation;
		GetComponent<Collider>().enabled = true;
	}
}
