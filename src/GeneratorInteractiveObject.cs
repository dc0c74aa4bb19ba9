/*
 * A generator that first takes fuel and then charges batteries: in status 0 one fuel can is used
 * and status becomes 1, and in status 1 each activation swaps one flat battery for a charged one.
 * Name and icon show the item the current status needs.
 */
using UnityEngine;

public class GeneratorInteractiveObject : InteractiveObject {

	// Use this for initialization
	private void Start () {

	}

	/// <summary>
	/// Without the needed item nothing changes.
	/// </summary>
	public override void ActivateByInventar(Inventar inventar) {
		switch(Status) {
			case 0: 
				if(!inventar.allObjects.ContainsKey(Inventar.GOTypes.Can_With_Fuel)) { return; }
				if(inventar.allObjects[Inventar.GOTypes.Can_With_Fuel] == 0) { return; }

				inventar.AddObjects(Inventar.GOTypes.Can_With_Fuel, -1);
				Status++; break;
			case 1: 
				if(!inventar.allObjects.ContainsKey(Inventar.GOTypes.Flat_Battery)) { return; }
				if(inventar.allObjects[Inventar.GOTypes.Flat_Battery] == 0) { return; }

				inventar.AddObjects(Inventar.GOTypes.Flat_Battery, -1);
				// Status stays 1, so charging repeats as long as flat batteries remain.
				inventar.AddObjects(Inventar.GOTypes.Charged_Battery, 1);
				break;
		}
	}

	public override string GetName() {
		switch(Status) {
			case 0: return "Need Fuel";
			case 1: return "Charge";
			default: return "Generator";
		}
	}

	public override Sprite GetIcon() {
		switch(Status) {
			case 0: return Inventar.GetIcon(Inventar.GOTypes.Can_With_Fuel);
			case 1: return Inventar.GetIcon(Inventar.GOTypes.Flat_Battery);
			default: return null;
		}
	}
}
