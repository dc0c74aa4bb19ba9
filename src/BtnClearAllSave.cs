/*
 * Offers a confirm-then-wipe of all saved data, and hides itself when slot 0 has no saved files.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BtnClearAllSave : MonoBehaviour {
	void Start() {
		if(GameProgress.GetSavedFilesExist(0) == false)
			gameObject.SetActive(false);
		GetComponent<Button>().onClick.AddListener(() => {
			DZModalWindow.Show();
			// Subscribed on each click and removed again in Click, so each modal answer runs the
			// handler once.
			DZModalWindow.inst.onChoose += Click;
		});
	}

	void Click(bool result) {
		DZModalWindow.inst.onChoose -= Click;
		if(result) {
			PlayerPrefs.DeleteAll();
			gameObject.SetActive(false);
			GameProgress.Clear();
		}
	}

}
