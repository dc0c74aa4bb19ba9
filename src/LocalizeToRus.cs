/*
 * Replaces the attached Text's content with _rusStr when the system language is Russian; otherwise
 * the text is left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeToRus : MonoBehaviour {
	[SerializeField] string _rusStr = string.Empty;
	void Start() {
		if(Application.systemLanguage == SystemLanguage.Russian && GetComponent<Text>()) {
			GetComponent<Text>().text = _rusStr;
		}
	}

	void Update() {

	}
}
