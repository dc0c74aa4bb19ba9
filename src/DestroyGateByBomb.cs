/*
 * A gate that a bomb from the inventory destroys: using one uses up a bomb, shows it, and ten
 * seconds later it explodes, hiding the gate's mesh and collider and enabling another object.
 * State mirrors into Status, and setting it runs the matching step, so restoring a saved status of
 * 2 removes the gate at once.
 */
using UnityEngine;

public class DestroyGateByBomb : InteractiveObject {

	[SerializeField] private Transform _activateObjByDetonate;
	[SerializeField] private Transform _explosion;
	[SerializeField] private Transform _bomb;

	private int _state;
	public int State {
		get {
			return _state;
		}
		set {
			_state = value;
			Status = _state;
			switch(_state) {
				case 1:
					_bomb.gameObject.SetActive(true);
					// Detonate is called by name through Invoke, so the method name must stay as
					// it is.
					Invoke("Detonate", 10f);
					break;
				case 2:
					_activateObjByDetonate.gameObject.SetActive(true);
					Destroy(GetComponent<MeshRenderer>());
					Destroy(GetComponent<MeshCollider>());
					Destroy(GetComponent<MeshFilter>());
					_bomb.gameObject.SetActive(false);
					break;
			}
		}
	}

	public override void InitStatus(int status = 0) {
		Status = status;
		// A restored status of 1 shows the bomb again and restarts the full ten-second countdown.
		State = status;
	}

	public override void ActivateByInventar(Inventar inventar) {
		if(!inventar.allObjects.ContainsKey(Inventar.GOTypes.Bomb_with_a_clock)) { return; }
		if(inventar.allObjects[Inventar.GOTypes.Bomb_with_a_clock] == 0) { return; }

		inventar.AddObjects(Inventar.GOTypes.Bomb_with_a_clock, -1);
		State = 1;
	}

	/// <summary>
	/// Returns false while a bomb is already placed, as well as when none is held.
	/// </summary>
	public override bool CheckActivateByInventar(Inventar inventar) {
		if(!inventar.allObjects.ContainsKey(Inventar.GOTypes.Bomb_with_a_clock)) { return false; }
		if(inventar.allObjects[Inventar.GOTypes.Bomb_with_a_clock] == 0) { return false; }

		if(_bomb.gameObject.activeSelf) { return false; }

		return true;
	}

	private void Detonate() {

		State = 2;

		// The explosion effect appears 1.5 units above the gate's origin.
		Instantiate(_explosion, transform.position + Vector3.up * 1.5f, transform.rotation);
	}

	public override string GetName() {
		return "Detonate";
	}

	public override Sprite GetIcon() {
		return GameContentAsset.Instance.iconDetonateBomb;
	}
}
