/*
 * Activates the scene's ButtonManipulateDoorMassive at start if its status is 0, then again eleven
 * seconds later if its status is then 1.
 */
using UnityEngine;
using UnityEngine.Events;

public class ManipulateDoors : MonoBehaviour {
	
	void Start() {
		if(FindObjectOfType<ButtonManipulateDoorMassive>().Status == 0) {
			FindObjectOfType<ButtonManipulateDoorMassive>().ActivateByInventar(null);
		}
		Invoke("Work", 11);
	}

	void Work() {
		if(FindObjectOfType<ButtonManipulateDoorMassive>().Status == 1) {
			FindObjectOfType<ButtonManipulateDoorMassive>().ActivateByInventar(null);
		}
	}
}
