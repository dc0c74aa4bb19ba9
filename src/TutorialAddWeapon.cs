using UnityEngine;

public class TutorialAddWeapon : MonoBehaviour {
	bool _quitting;

	void OnApplicationQuit() {
		_quitting = true;
	}

	/// <summary>
	/// Grants a gun and 100 ammo when destroyed, then saves slot 0; not when the scene unloads or
	/// the application quits.
	/// </summary>
	void OnDestroy() {
		if(_quitting || !gameObject.scene.isLoaded)
			return;
		GameObject.FindWithTag("Player").GetComponent<Inventar>().AddObjects(Inventar.GOTypes.Gun, 1);
		GameObject.FindWithTag("Player").GetComponent<Inventar>().AddObjects(Inventar.GOTypes.Gun_Ammo, 100);
		GameProgress.SaveSlot(0);
	}
}
