/*
 * Swings a door between two local Euler angles: setting Opened starts a roughly one-second
 * coroutine toward the new angle, while Start snaps straight to the serialized state without
 * animating.
 */
using UnityEngine; 
using System.Collections;

public class InterfaceDoorOpen : MonoBehaviour {
	[SerializeField] private bool _opened = false;

	public bool Opened {
		get { 
			return _opened;
		}
		set {
			// Setting the current value does nothing, so repeating a command never restarts a
			// swing.
			if(value == _opened) { return; }

			_opened = value;
			// A swing still under way stops, so the two never run at once.
			StopAllCoroutines();

			if(_opened) {
				StartCoroutine(Open());
			} else {
				StartCoroutine(Close());
			}
		}
	}

	// Use this for initialization
	private void Start () {
		if(Opened) {
			transform.localEulerAngles = _openAngle;
		} else {
			transform.localEulerAngles = _closeAngle;
		}
	}

	[SerializeField] private Vector3 _openAngle = Vector3.zero;
	[SerializeField] private Vector3 _closeAngle = Vector3.zero;
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// The collider is off while moving; each fixed step adds the step length to lerp, so the swing
	/// takes about one second, and the final line snaps to the exact angle before the collider
	/// returns.
	/// </summary>
	private IEnumerator Open() {
		GetComponent<Collider>().enabled = false;
		float lerp = 0;
		while(lerp < 1) {
			transform.localEulerAngles = Vector3.Lerp(_closeAngle, _openAngle, lerp);
			lerp += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		transform.localEulerAngles = _openAngle;
		GetComponent<Collider>().enabled = true;
	}

	/// <summary>
	/// Mirror of Open, from the open angle back to the closed one.
	/// </summary>
	private IEnumerator Close() {
		GetComponent<Collider>().enabled = false;
		float lerp = 0;
		while(lerp < 1) {
			transform.localEulerAngles = Vector3.Lerp(_openAngle, _closeAngle, lerp);
			lerp += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		transform.localEulerAngles = _closeAngle;
		GetComponent<Collider>().enabled = true;
	}
}
