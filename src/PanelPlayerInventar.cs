/*
 * Toggles an inventory panel with the Fire3 button and fills it with one button per item the
 * player holds. Each opening rebuilds the list: old copies are destroyed, then the hidden template
 * button is cloned, labelled with type and count, given the item's icon and stacked downward.
 * Holding Fire2 while opening first gives the player every weapon with 1000 rounds of each ammo, a
 * silver key and a bomb.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityStandardAssets.CrossPlatformInput;

public class PanelPlayerInventar : MonoBehaviour {

	[SerializeField] private Transform _baseButton;
	[SerializeField] private GameObject _panel;

	private Vector3 _offset = Vector3.zero;
	private List<Transform> _buttons = new List<Transform>();

	// Use this for initialization
	private void Start () {
		// The template stays hidden, and only its clones are shown.
		_baseButton.gameObject.SetActive(false);
		_panel.SetActive(false);
	}

	// Update is called once per frame
	private void Update () {
		// GetButtonDown is true for a single frame, so holding the key toggles only once.
		if(CrossPlatformInputManager.GetButtonDown("Fire3")) {
			if(!_panel.activeSelf) {
				if(CrossPlatformInputManager.GetButton("Fire2")) {
					Inventar pi = GameObject.FindWithTag("Player").GetComponent<Inventar>();
					pi.AddObjects(Inventar.GOTypes.Machinegun, 1);
					pi.AddObjects(Inventar.GOTypes.Machinegun_Ammo, 1000);
					pi.AddObjects(Inventar.GOTypes.Shotgun, 1);
					pi.AddObjects(Inventar.GOTypes.Shotgun_Ammo, 1000);
					pi.AddObjects(Inventar.GOTypes.Gun, 1);
					pi.AddObjects(Inventar.GOTypes.Gun_Ammo, 1000);
					pi.AddObjects(Inventar.GOTypes.Silver_Key, 1);
					pi.AddObjects(Inventar.GOTypes.Bomb_with_a_clock, 1);
				}

				_panel.SetActive(true);
				ShowInventar();
			} else {
				_panel.SetActive(false);
			}
		}
	}

	private void ShowInventar() {
		// The first button sits at (80, -80) and each next one 160 lower, so the third lands at
		// (80, -400).
		_offset = Vector3.zero + Vector3.right * 80 - Vector3.up * 80;
		foreach(Transform button in _buttons) {
			Destroy(button.gameObject);
		}
		_buttons.Clear();

		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if(player == null) {
			return;
		}

		Inventar inventar = player.GetComponent<Inventar>();
		if(inventar == null) {
			return;
		}

		foreach(var pair in inventar.allObjects) {
			var newButton = Instantiate(_baseButton);
			// Clones share the template's parent so they appear in the same panel.
			newButton.SetParent(_baseButton.parent);
			newButton.gameObject.SetActive(true);
			// The label is the enum name with its count, such as Gun_Ammo (1000).
			newButton.GetComponentInChildren<Text>().text = pair.Key.ToString() + " (" + pair.Value + ")";
			Sprite icon = Inventar.GetIcon(pair.Key);
			// Without an icon the clone keeps the template's sprite.
			if(icon != null) {
				newButton.GetComponent<Image>().sprite = icon;
			}
			newButton.localPosition = _offset;
			// Scale is set back to one after reparenting, which can change it.
			newButton.localScale	= Vector3.one;
			_buttons.Add(newButton);
			_offset -= Vector3.up * 160f;
		}
	}
}
