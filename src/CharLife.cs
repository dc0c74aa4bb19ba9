using UnityEngine;

/// <summary>
/// Life of a monster. Its body parts (BodyPartDamage) pass their hits here; at zero the monster
/// dies once: the animator stops, the body parts fall loose and the body is removed 10 s later, so
/// the generators that wait for it to be gone (Creature1Generator, WorldMonsterGenerator) go on.
/// </summary>
public class CharLife : MonoBehaviour {

	public float lifes = 10;
	private bool _isDead = false;

	public void SetDamage(float v) {
		if (_isDead) return;
		lifes-=v;
		if (lifes<=0) {
			_isDead = true;
			// A disabled animator is skipped by auto-aim; non-kinematic parts take the pushes.
			if (GetComponent<Animator>()) {
				GetComponent<Animator>().enabled = false;
			}
			foreach (BodyPartDamage part in GetComponentsInChildren<BodyPartDamage>()) {
				if (part.GetComponent<Rigidbody>()) {
					part.GetComponent<Rigidbody>().isKinematic = false;
				}
			}
			Destroy(gameObject, 10f);
		}
	}
}
