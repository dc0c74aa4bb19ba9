/*
 * Base component with a SetDamage that does nothing, which subclasses override.
 */
using UnityEngine;

public class IDamageble : MonoBehaviour {
	virtual public void SetDamage(float vol, Vector3 forceVector) {}
}
