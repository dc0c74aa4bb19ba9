using UnityEngine;

public class TutorialAddWeapon : MonoBehaviour {
	/// <summary>
	/// Grants a gun and 100 ammo when destroyed, then saves slot 0.
	/// </summary>
	void OnDestroy() {
		GameObject.FindWithTag("Player").GetComponent<Inventar>().AddObjects(Inventar.GOTypes.Gun, 1);
		GameObject.FindWithTag("Player").GetComponent<Inventar>().AddObjects(Inventar.GOTypes.Gun_Ammo, 100);
		GameProgress.SaveSlot(0);
	}
}
