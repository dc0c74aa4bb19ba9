/*
 * After a one-second wait, keeps the player holding weapon 2 every half second, and switches to
 * weapon 0 when disabled or destroyed.
 */
using UnityEngine;

public class ForceSetWeaponShootgun : MonoBehaviour {
	HumAimatorController _hac;
	// Use this for initialization
	void Start () {
		InvokeRepeating("Work", 1, 0.5f);
	}

	void Work() {
		// The first tick only finds the player; equipping starts on the next tick.
		if(_hac == null)
			_hac = GameObject.FindGameObjectWithTag("Player").GetComponent<HumAimatorController>();
		else
			_hac.TakeGun(2);
	}

	void OnDisable() {
		if(_hac != null)
			_hac.TakeGun(0);
	}

	void OnDestroy() {
		OnDisable();
	}
}
