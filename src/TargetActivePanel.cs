using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

/// <summary>
/// The panel offering what can be done with the object in front of the player: one button per
/// action, cloned from a hidden template.
/// </summary>
public class TargetActivePanel : MonoBehaviour {

	public static TargetActivePanel inst = null;

	[SerializeField] private Transform _baseButton;

	private Vector3 _offset = Vector3.zero;
	private List<Transform> _buttons = new List<Transform>();

	private void Awake() {
		inst = this;
	}

	private void Start () {
		_baseButton.gameObject.SetActive(false);
	}

	/// <summary>
	/// Places the panel at the target's point on the screen, as the main camera sees it.
	/// </summary>
	public void SetPosition(Vector3 targetPosition) {
		transform.position = Camera.main.WorldToScreenPoint(targetPosition);
	}

	/// <summary>
	/// Clones the template with the label, the icon when there is one, and the callback on its
	/// click. The first button sits at (80, -80) and each next one 160 lower.
	/// </summary>
	public void AddAction(string label, Sprite icon, UnityAction callback) {
		if(_buttons.Count == 0) {
			_offset = Vector3.zero + Vector3.right * 80 - Vector3.up * 80;
		}
		var newButton = Instantiate(_baseButton);
		newButton.SetParent(_baseButton.parent);
		newButton.gameObject.SetActive(true);
		newButton.GetComponentInChildren<Text>().text = label;
		if(icon != null) {
			newButton.GetComponent<Image>().sprite = icon;
		}
		newButton.GetComponent<Button>().onClick.AddListener(callback);
		newButton.localPosition = _offset;
		newButton.localScale	= Vector3.one;
		_buttons.Add(newButton);
		_offset -= Vector3.up * 160f;
	}

	public void Clear() {
		foreach(Transform button in _buttons) {
			Destroy(button.gameObject);
		}
		_buttons.Clear();
	}
}
