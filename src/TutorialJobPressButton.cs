/*
 * Tutorial step that completes after a button is pressed a set number of times. It first grants
 * weapons or ammo depending on the button, and enables the next step when destroyed.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class TutorialJobPressButton : MonoBehaviour {
	[SerializeField] Transform _nextJob;
	[SerializeField] Image _imageInicator;
	int _currentCountPressed;
	[SerializeField] string _buttonName = "Fire1";
	[SerializeField] int _countPressedForComplited = 5;


	void OnDestroy() {
		if(_nextJob != null)
			_nextJob.gameObject.SetActive(true);
	}

	void Start() {
		// Fire2 grants the three guns and Fire1 grants 100 of each ammo; other button names grant
		// nothing.
		if(_buttonName == "Fire2") {
			GameObject.FindWithTag("Player").GetComponent<Inventar>().AddObjects(Inventar.GOTypes.Gun, 1);
			GameObject.FindWithTag("Player").GetComponent<Inventar>().AddObjects(Inventar.GOTypes.Machinegun, 1);
			GameObject.FindWithTag("Player").GetComponent<Inventar>().AddObjects(Inventar.GOTypes.Shotgun, 1);
		}
		if(_buttonName == "Fire1") {
			GameObject.FindWithTag("Player").GetComponent<Inventar>().AddObjects(Inventar.GOTypes.Gun_Ammo, 100);
			GameObject.FindWithTag("Player").GetComponent<Inventar>().AddObjects(Inventar.GOTypes.Machinegun_Ammo, 100);
			GameObject.FindWithTag("Player").GetComponent<Inventar>().AddObjects(Inventar.GOTypes.Shotgun_Ammo, 100);
		}
	}

	void Update() {
		if(CrossPlatformInputManager.GetButtonDown(_buttonName)) {
			_currentCountPressed++;
		}

		if(_imageInicator != null) {
			if(_imageInicator.type == Image.Type.Filled) {
				// The float cast avoids integer division: with 3 of 5 presses the fill is 0.6, not
				// 0.
				_imageInicator.fillAmount = (float)_currentCountPressed / _countPressedForComplited;
				if(_currentCountPressed >= _countPressedForComplited)
					_imageInicator.color = Color.green;
			}
		}
		// Once the count is reached, destruction is scheduled one second later and OnDestroy
		// enables _nextJob.
		if(_currentCountPressed >= _countPressedForComplited)
			Destroy(gameObject, 1);
	}
}
