/*
 * Takes away the player's weapon and clears the inventory at start. After five seconds it ends the
 * parent cut scene through Kill, which spawns its next scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialFinal : MonoBehaviour {

	void Start() {
		Invoke("Work", 5);
		GameObject.FindWithTag("Player").GetComponent<HumAimatorController>().TakeGun(0);
		GameObject.FindWithTag("Player").GetComponent<Inventar>().allObjects.Clear();
	}

	void Work() {
		GetComponentInParent<CatSceneLifeTime>().Kill();
	}
}
