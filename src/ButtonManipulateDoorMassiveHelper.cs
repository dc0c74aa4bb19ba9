/*
 * Passes every activation on to another interactive object, so a second switch can drive the same
 * doors; it keeps no status of its own.
 */
using UnityEngine;

public class ButtonManipulateDoorMassiveHelper : InteractiveObject {

	[SerializeField] private InteractiveObject _doors;

	public override void InitStatus(int status = 0) {

	}

	public override void ActivateByInventar(Inventar inventar) {
		_doors.ActivateByInventar(inventar);
	}

	public override string GetName() {
		return "Door";
	}

	public override Sprite GetIcon() {
		return GameContentAsset.Instance.iconActionOpenDoor;
	}
}
