/*
 * Multiplies damage dealt to one body part by a factor picked from its transform name and passes
 * it to the CharLife in a parent. The hit force is stored and applied to this part's Rigidbody on
 * the next physics step.
 */
using UnityEngine;

public class BodyPartDamage : IDamageble {
	CharLife rcharlife;
	float damageMult = 1;
	Vector3 pendingForceVector = Vector3.zero;

	// Use this for initialization
	void Start () {
		rcharlife = GetComponentInParent<CharLife>();
		
		// Unmatched names keep the multiplier of 1; for example, a head hit of 10 becomes 50.
		if(transform.name == "spine" ||
		   transform.name == "hips" ||
		  transform.name == "chest")
			damageMult = 2;
		if(transform.name == "head")
			damageMult = 5;
	}

	void FixedUpdate() {
		if(pendingForceVector != Vector3.zero &&
		   GetComponent<Rigidbody>() &&
		   !GetComponent<Rigidbody>().isKinematic) {
			GetComponent<Rigidbody>().AddForce(pendingForceVector, ForceMode.Impulse);
			pendingForceVector = Vector3.zero;
		}
	}

	public override void SetDamage (float vol, Vector3 forceVector) {
		if(rcharlife != null) {
			rcharlife.SetDamage(vol * damageMult);
			pendingForceVector = forceVector;
		}

	}
}
