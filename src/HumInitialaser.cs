/*
 * Adds the character's components in order, turns the camera rig's root to the character's facing
 * and removes itself. Animator and Inventar must already exist.
 */
using UnityEngine;

public class HumInitialaser : MonoBehaviour {

	void Start () {
		gameObject.AddComponent<HumPhysic>();
		gameObject.AddComponent<FootIKPosition>();
		gameObject.AddComponent<HumAimatorController>();
		gameObject.AddComponent<HumWeaponContr>();
		gameObject.AddComponent<HumUserController>();
		gameObject.AddComponent<HumSimpleLife>();
		
		Camera.main.transform.root.forward = transform.forward;
		Destroy(this);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
