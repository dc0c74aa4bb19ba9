using UnityEngine;

/// <summary>
/// Marker only. WeaponGun takes the first one among its children as the muzzle.
/// </summary>
public class WeaponBuletStartPoint : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}
}
