/*
 * Opens or closes a whole set of doors together: status 1 means all open, 0 means all closed, and
 * each activation flips between the two.
 */
using UnityEngine;

public class ButtonManipulateDoorMassive : InteractiveObject {

	[SerializeField] private InterfaceDoorOpen[] _doors;

	/// <summary>
	/// Any other status value leaves the doors as they are.
	/// </summary>
	public override void InitStatus(int status = 0) {
		Status = status;

		if(Status == 1) {
			foreach(var door in _doors) {
				door.Opened = true;
			}
		}

		if(Status == 0) {
			foreach(var door in _doors) {
				door.Opened = false;
			}
		}

	}

	/// <summary>
	/// The held inventory plays no part; any activation toggles.
	/// </summary>
	public override void ActivateByInventar(Inventar inventar) {
		if(Status == 0) {
			foreach(var door in _doors) {
				door.Opened = true;
			}
			Status = 1;
		} else {
			foreach(var door in _doors) {
				door.Opened = false;
			}
			Status = 0;
		}
	}

	public override string GetName() {
		return "Door";
	}

	public override Sprite GetIcon() {
		return GameContentAsset.Instance.iconActionOpenDoor;
	}
}
