/*
 * Spawns a creature at this spot: status 0 idles, 1 waits until a Player-tagged object is within
 * 15 units and then moves to 2, and from then on a new creature appears whenever none exists.
 */
using UnityEngine;

public class Creature1Generator : InteractiveObject {

	private Transform _creature;

	private void FixedUpdate () {
		if(Status == 0) { return; }

		if(Status == 1) {
			if(GameObject.FindWithTag("Player") && Vector3.Distance(GameObject.FindWithTag("Player").transform.position, transform.position) < 15f) {
				Status = 2;
			}
			return;
		}

		if(_creature == null) {
			_creature = Instantiate(GameContentAsset.Instance.monsterCreature1.transform, transform.position, transform.rotation);
		}
	}
}
